using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SpriteSettingManager : MonoSingleton<SpriteSettingManager>
{
    public tk2dSpriteData internetRequiredSprite;

    public tk2dSpriteData powerupGoldCreatureBodyEnhanced;

    public tk2dSpriteData powerupGoldCreatureBodyNormal;

    public tk2dSpriteData uiQueenEvolutionSprite;

    public tk2dSpriteData GetArtifactItemBackgroundSprite(Creature.Family family)
    {
        throw new NotImplementedException();
    }

    public tk2dSpriteData GetArtifactItemFrameSprite(Creature.Family family)
    {
        throw new NotImplementedException();
    }
}
