using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CustomCreatureData
{
    public BodyPartSettings bodyPartSettings;

    public PartSettings leftClawPartSettings;

    public PartSettings legsPartSettings;

    public PartSettings rightClawPartSettings;
}
