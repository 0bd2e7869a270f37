using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CreatureSkill
{
    public tk2dSpriteData activeSprite;

    public int levelRequirement;

    public string Name;

    public StatBonus statBonus;
}
