using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MonsterSettings : MonoSingleton<MonsterSettings>
{
    public CoopMonsterData coopEventNormalMonsterData;

    public CoopMonsterData coopEventSpecialMonsterData;

    public CoopMonsterData coopNormalMonsterData;

    public CoopMonsterData[] coopSpecialMonsterDataList;
}
