using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public enum LoopAudio
{
    GOLDEN_LEECH_WINGS_LOOP,
}
