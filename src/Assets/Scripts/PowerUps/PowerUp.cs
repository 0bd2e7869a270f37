using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PowerUp
{
    public State currentState;

    public float DurationRemaining;

    public tk2dSpriteData IconSprite;

    public bool IsActive;

    public bool IsLocked;

    public bool IsSuperActive;

    public bool IsTalentRequirementMet;

    public int level;

    public string Name;

    public PowerUpData powerUpData;

    public SelectedTalentData SelectedTalentData;

    public int SelectedTalentIndex;

    public event Action OnDataLoaded;

    public event Action OnTalentChanged;

    public event Action OnUnlocked;

    public void Activate()
    {
        throw new NotImplementedException();
    }

    protected virtual void ActivateInternal()
    {
        throw new NotImplementedException();
    }

    public virtual float CalculateActualCooldown()
    {
        throw new NotImplementedException();
    }

    public virtual float CalculateActualDuration()
    {
        throw new NotImplementedException();
    }

    public bool CanActivate()
    {
        throw new NotImplementedException();
    }

    public virtual void Deactivate()
    {
        throw new NotImplementedException();
    }

    public virtual string GetDescriptionDynamicValueString()
    {
        throw new NotImplementedException();
    }

    public string GetFormattedNextLevelDifference()
    {
        throw new NotImplementedException();
    }

    public string GetFormattedShortDescription()
    {
        throw new NotImplementedException();
    }

    public virtual string GetNextLevelDifferenceValueString()
    {
        throw new NotImplementedException();
    }

    protected virtual int GetTalent()
    {
        throw new NotImplementedException();
    }

    public virtual string GetTalentAnalyticsName()
    {
        throw new NotImplementedException();
    }

    protected virtual bool Init()
    {
        throw new NotImplementedException();
    }

    public virtual void PrestigeReset()
    {
        throw new NotImplementedException();
    }

    protected virtual void SetTalent(int talent)
    {
        throw new NotImplementedException();
    }
}
