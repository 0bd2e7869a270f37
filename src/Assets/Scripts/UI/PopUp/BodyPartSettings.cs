using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BodyPartSettings
{
    public Creature.Family family;

    public tk2dSpriteData sprite;
}
