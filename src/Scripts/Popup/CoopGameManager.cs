/*
 * EnterCoopMode pauses the normal monster, hooks taps and calls StartBattle. StartBattle spawns
 * the coop monster, points the HUD health at it and shows the start popup. Update deals helper
 * damage and runs the clock only after that popup closes and sets isBattling. A fight ends with
 * the monster's death, which records the victory and shows the win popup, or when time runs out,
 * which pauses the monster and shows the fail popup. TriggerRevive resumes with a full clock,
 * RestartCoopMode spawns a fresh monster, and LeaveCoopMode undoes the hooks and saves.
 */
using UnityEngine;

// Runs a coop fight: the player and the helpers' crabs must beat the reptile before the time runs out
public class CoopGameManager : MonoSingleton<CoopGameManager>
{
    public CoopBattleStartPopUp battleStartPopUp;

    public CoopBattleWinPopUp battleWinPopUp;

    public CoopBattleFailPopUp battleFailPopUp;

    public tk2dTextMesh timeText;

    public Vector3 monsterSpawnPosition = new Vector3(0f, 150f, 0f);

    public float battleDuration = 30f;

    // The reptile is as strong as the monsters of the player's stage, and this many stages stronger per difficulty
    public int levelsPerDifficulty = 10;

    // Each helper's crab hits this many times a second: as hard as its custom crab, raised by the player's ally bonus, or
    // without one as hard as the player's crabs
    public float helperHitsPerSecond = 3f;

    private Monster coopMonster;

    /// <summary>
    /// Gates both damage and the clock. It is set only when the start popup hides, and cleared on
    /// death, timeout or leaving.
    /// </summary>
    private bool isBattling;

    private float timeRemaining;

    /// <summary>
    /// Only a flag here: TriggerAdFight sets it, and entering or leaving coop mode clears it.
    /// </summary>
    public bool IsAdFight { get; private set; }

    public bool IsInCoopMode { get; private set; }

    public void EnterCoopMode()
    {
        IsInCoopMode = true;
        IsAdFight = false;
        MonoSingleton<PopUpManager>.Instance.HidePopUp(PopUpManager.PopUpType.COOP_MAIN, true);
        // The normal monster stays paused for the whole of coop mode, across restarts, until
        // LeaveCoopMode.
        MonsterSystem.Instance.IsMonsterPaused = true;
        MonoSingleton<InputManager>.Instance.OnTap += TapHandler;
        StartBattle();
    }

    public void RestartCoopMode()
    {
        RemoveMonster();
        StartBattle();
    }

    public void TriggerAdFight()
    {
        IsAdFight = true;
    }

    /// <summary>
    /// Meant to follow a timeout in the same fight: it restores the full duration rather than
    /// adding time, and unpauses the coop monster kept since then.
    /// </summary>
    public void TriggerRevive()
    {
        timeRemaining = battleDuration;
        coopMonster.IsPaused = false;
        isBattling = true;
    }

    public void LeaveCoopMode()
    {
        isBattling = false;
        RemoveMonster();
        timeText.gameObject.SetActiveWithCheck(false);
        MonoSingleton<InputManager>.Instance.OnTap -= TapHandler;
        // The normal monster resumes, and the HUD health is pointed back at it because StartBattle
        // redirected it to the coop monster.
        MonsterSystem.Instance.IsMonsterPaused = false;
        MonoSingleton<UIManager>.Instance.UpdateMonsterHealthUI(MonsterSystem.Instance.ActiveMonster);
        IsInCoopMode = false;
        IsAdFight = false;
        MonoSingleton<GameManager>.Instance.SaveGame(true);
    }

    private void StartBattle()
    {
        CoopManager coop = MonoSingleton<CoopManager>.Instance;
        // CoopManager decides whether this fight is against a boss.
        Monster.Type type = coop.IsBossNext ? Monster.Type.CoopBoss : Monster.Type.CoopNormal;
        bool isEventMonster = MonoSingleton<EventsManager>.Instance.CheckIsEventActive("HLWN2018_COOPMONSTER", true);
        // Worked example: progress 45 at difficulty 3 with 10 levels per difficulty gives 45 + 2 ×
        // 10 = 65. Difficulty 1 uses the player's own progress, and progress 0 counts as 1.
        int level = Mathf.Max(PlayerSystem.Instance.Progress, 1) + (coop.SelectedDifficulty - 1) * levelsPerDifficulty;
        coopMonster = MonsterSystem.Instance.SpawnCoopMonster(monsterSpawnPosition, type, level, isEventMonster);
        coopMonster.OnDied += CoopMonsterDiedHandler;
        // The HUD health follows the reptile during the fight
        coopMonster.OnHealthChanged += MonoSingleton<UIManager>.Instance.UpdateMonsterHealthUI;
        MonoSingleton<UIManager>.Instance.UpdateMonsterHealthUI(coopMonster);
        timeRemaining = battleDuration;
        timeText.gameObject.SetActiveWithCheck(true);
        timeText.SetText(DateTimeEx.SecondsToMinutesString(timeRemaining));
        // The clock and the hits start when the start popup (the helpers' names) closes
        battleStartPopUp.OnPopUpHidden += BattleStartPopUpHiddenHandler;
        // The overlay is cleared before the popup so the helpers' names are not covered.
        MonoSingleton<UIManager>.Instance.HideProcessingOverlay();
        battleStartPopUp.ShowPopUp();
    }

    private void BattleStartPopUpHiddenHandler(PopUp popUp)
    {
        // Unsubscribes at once because every StartBattle subscribes again, which keeps exactly one
        // handler per fight.
        battleStartPopUp.OnPopUpHidden -= BattleStartPopUpHiddenHandler;
        isBattling = true;
    }

    private void RemoveMonster()
    {
        if (coopMonster != null)
        {
            // Unhooks both events before destroying, so neither this manager nor the HUD holds
            // onto the removed monster.
            coopMonster.OnDied -= CoopMonsterDiedHandler;
            coopMonster.OnHealthChanged -= MonoSingleton<UIManager>.Instance.UpdateMonsterHealthUI;
            Destroy(coopMonster.gameObject);
            coopMonster = null;
        }
    }

    private void Update()
    {
        if (!isBattling)
        {
            return;
        }
        BigNumber damage = BigNumber.ZERO;
        foreach (CoopHelpers helper in MonoSingleton<CoopManager>.Instance.CoopHelpersList)
        {
            // Worked example: a helper crab of 1000 damage with a 25 percent ally bonus adds 1000
            // × 1.25 = 1250.
            damage += helper.Helper != null ? helper.Helper.creatureSlotData.Damage * (1d + MonoSingleton<GlobalStatSystem>.Instance.AllyCustomCreatureDamageIncrease / 100d) : PlayerCreatureSystem.Instance.AverageDamage;
        }
        if (damage > BigNumber.ZERO)
        {
            // Scaled to the frame: at 3 hits a second and a 0.02 s frame, this deals 0.06 of the
            // summed damage.
            coopMonster.ReceiveDamage(damage * (double)(helperHitsPerSecond * Time.deltaTime));
        }
        // Checked again after dealing damage, so that if the damage ended the fight through the
        // death handler, the clock does not also run out and show the fail popup.
        if (!isBattling)
        {
            return;
        }
        timeRemaining -= Time.deltaTime;
        // The shown time is clamped at zero while the real value can dip below it.
        timeText.SetText(DateTimeEx.SecondsToMinutesString(Mathf.Max(timeRemaining, 0f)));
        if (timeRemaining <= 0f)
        {
            isBattling = false;
            // Paused so the monster stays as it is, ready for a revive.
            coopMonster.IsPaused = true;
            battleFailPopUp.ShowPopUp();
        }
    }

    private void TapHandler(Vector3 position)
    {
        // Taps only hurt during the fight, so taps while a popup is open do nothing.
        if (isBattling)
        {
            coopMonster.ReceiveDamage(PlayerCreatureSystem.Instance.AverageDamage);
        }
    }

    private void CoopMonsterDiedHandler(Monster monster)
    {
        isBattling = false;
        // Records the victory under a regular monster type: a coop boss counts as GUARDIAN and any
        // other coop monster as CORAL_REPTILE.
        MonoSingleton<CoopManager>.Instance.RecordVictory(monster.type == Monster.Type.CoopBoss ? Monster.Type.GUARDIAN : Monster.Type.CORAL_REPTILE);
        battleWinPopUp.ShowPopUp();
    }
}
