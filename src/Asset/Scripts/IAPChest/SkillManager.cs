using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SkillManager : MonoSingleton<SkillManager>
{
    public void AddSkillPoints(int skillPointBonus)
    {
        throw new NotImplementedException();
    }
}
