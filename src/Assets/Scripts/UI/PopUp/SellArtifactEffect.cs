using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SellArtifactEffect : MonoBehaviour
{
    public int relicAmount;

    public int relicCount;

    public Transform relicIcon;
}
