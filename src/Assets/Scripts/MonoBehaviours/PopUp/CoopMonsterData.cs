using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CoopMonsterData
{
    public string monsterPrefabPath;

    public string monsterSpritePath;

    public int Name;
}
