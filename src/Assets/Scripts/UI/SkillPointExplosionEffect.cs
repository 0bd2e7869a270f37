using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SkillPointExplosionEffect : MonoBehaviour
{
    public int endAngle;

    public int skillPointAmount;

    public int startAngle;
}
