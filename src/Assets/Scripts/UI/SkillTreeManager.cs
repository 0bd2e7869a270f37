using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SkillTreeManager : MonoSingleton<SkillTreeManager>
{
    public bool IsSkillTreeActive;

    public event Action OnHidden;

    public event Action OnShown;

    public void Hide()
    {
        throw new NotImplementedException();
    }

    public void Load()
    {
        throw new NotImplementedException();
    }

    public void Show()
    {
        throw new NotImplementedException();
    }
}
