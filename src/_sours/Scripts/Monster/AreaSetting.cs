using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AreaSetting
{
    public class MonsterSet
    {
        public string[] monstersPrefabPath;
    }

    public string bossPrefabPath;

    public string goldenBossPrefabPath;

    public string goldenMonsterPrefabPath;

    public AreaSetting.MonsterSet[] monsterSets;
}
