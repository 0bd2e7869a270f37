using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class TournamentTierSettings
{
    public ObscuredInt minimumTrophies;

    public TournamentPrizeSettings[] prizes;

    public int tier;
}
