using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CustomCreaturePartSettings
{
    public enum Rarity
    {
        Common,
        Rare,
        Legendary,
    }

    public CustomCreaturePartSettings.Rarity rarity;

    public List<StatBonus> statBonus;

    public tk2dSpriteData uiIconSprite;
}
