using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GameManager : MonoSingleton<GameManager>
{
    public enum GameMode
    {
        Normal,
        Prestige_NoReset,
        Special_Charge,
        Special_DailyDungeon,
        Tournament_Disconnected,
    }

    public Transform creaturesContainer;

    public GameManager.GameMode CurrentGameMode;

    public float distancePerProgress;

    public Camera gameCamera;

    public Transform monstersContainer;

    public event Action OnGamePaused;

    public event Action OnGameResumed;

    public void Charge()
    {
        throw new NotImplementedException();
    }

    public void CheckEvmevanPackPromotion()
    {
        throw new NotImplementedException();
    }

    public void CollectOfflineGold()
    {
        throw new NotImplementedException();
    }

    public void FightBoss()
    {
        throw new NotImplementedException();
    }

    public void LeaveBoss()
    {
        throw new NotImplementedException();
    }

    public void LeaveDailyDungeon()
    {
        throw new NotImplementedException();
    }

    public void PauseGame()
    {
        throw new NotImplementedException();
    }

    public void Prestige(bool arg0)
    {
        throw new NotImplementedException();
    }

    public void ReconnectTournament()
    {
        throw new NotImplementedException();
    }

    public void ResumeGame()
    {
        throw new NotImplementedException();
    }

    public void SaveGame(bool saveCoinsData = default)
    {
        throw new NotImplementedException();
    }

    public void TogglePowerSave(bool value)
    {
        throw new NotImplementedException();
    }

    public void TriggerTutorial()
    {
        throw new NotImplementedException();
    }
}
