using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public enum Audio
{
    BUY_GEM,
    ARTIFACT_BOUGHT,
    GENETIC_SPLIT_ACTIVATE,
    GOLDEN_LEECH_EXPLODE,
    MONSTER_BOSS_ENTER,
    MONSTER_ATTACK,
    ARTIFACT_SOLD,
    MENU_SLIDE,
}
