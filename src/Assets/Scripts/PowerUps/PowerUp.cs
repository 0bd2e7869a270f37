/*
 * Runs one power-up's timed cycle from Time.time stamps. Activate or ActivateSpecial stamps the
 * start and fixes the duration and cooldown. Update then ends the activation when the duration has
 * run out, and returns to ready once the cooldown, measured from that same start, has passed.
 * Subclasses override the duration, cooldown, talent storage and description values. Saving turns
 * the start stamp into a UTC time so LoadSaveData can resume it in a later session.
 */
using System;
using UnityEngine;
using Evmevan;

// A skill of the skill bar (or a pearl perk): learned and levelled with gold, activated for a duration, then cools down
public class PowerUp : MonoBehaviour
{
    public PowerUpData powerUpData = new PowerUpData();

    protected State currentState = State.Ready;

    private int currentLevel;
    /// <summary>
    /// Both remaining-time properties count from this stamp, so cooldown runs from activation, not
    /// from its end: with duration 10 and cooldown 30, it is ready 20 seconds after the activation
    /// ends.
    /// </summary>
    private float activatedTime = -1f;
    private float activeDuration;
    private float activeCooldown;
    private bool isInit;

    public event Action OnActivated;
    public event Action OnDeactivated;
    public event Action OnDataLoaded;
    public event Action OnTalentChanged;
    public event Action OnUnlocked;

    public int level
    {
        get { return currentLevel; }
        set
        {
            // OnUnlocked fires only on the step from 0 to a positive level; 0 to 3 fires, 3 to 4
            // does not.
            bool unlocked = currentLevel == 0 && value > 0;
            currentLevel = value;
            if (unlocked && OnUnlocked != null)
                OnUnlocked();
        }
    }

    public string Name { get { return Language.Get(powerUpData.nameKey, "Game"); } }
    public tk2dSpriteData IconSprite { get { return PowerUpManager.Instance.GetSpriteData(powerUpData.iconSpriteName); } }
    public bool IsActive { get { return currentState == State.Active || currentState == State.ActiveSpecial; } }
    public bool IsSuperActive { get { return currentState == State.ActiveSpecial; } }
    public bool IsLocked { get { return level == 0; } }
    /// <summary>
    /// Talents are stored 1-based with 0 for none, so -1 here means no talent is chosen;
    /// ChooseTalent adds the 1 back.
    /// </summary>
    public int SelectedTalentIndex { get { return GetTalent() - 1; } }
    public SelectedTalentData SelectedTalentData { get { return SelectedTalentIndex >= 0 ? powerUpData.talents[SelectedTalentIndex] : null; } }

    // A talent must be chosen before the power-up can be levelled further
    public bool IsTalentRequirementMet
    {
        get { return powerUpData.talents.Length > 0 && SelectedTalentIndex == -1 && level >= powerUpData.talentLevelRequirement; }
    }

    public float DurationRemaining { get { return IsActive ? Mathf.Max(0f, activatedTime + activeDuration - Time.time) : 0f; } }
    public float CooldownRemaining { get { return currentState == State.Cooldown ? Mathf.Max(0f, activatedTime + activeCooldown - Time.time) : 0f; } }

    protected virtual void Start()
    {
        Init();
    }

    protected virtual void Update()
    {
        // Ending an activation and finishing the cooldown happen on separate frames.
        if (IsActive && DurationRemaining <= 0f)
            Deactivate();
        else if (currentState == State.Cooldown && CooldownRemaining <= 0f)
            currentState = State.Ready;
    }

    protected virtual bool Init()
    {
        // Returns true only on the first call, so overrides can run their setup once. Activate,
        // ActivateSpecial and LoadSaveData call it so they also work before Start.
        if (isInit)
            return false;

        isInit = true;
        return true;
    }

    public bool CanActivate()
    {
        // A level-0 power-up can still be activated if its cooldown is zero or less.
        return !IsActive && CooldownRemaining <= 0f && (level > 0 || powerUpData.cooldown <= 0f);
    }

    public void Activate()
    {
        Init();
        if (CanActivate())
            StartActive(State.Active);
    }

    // Activation by the "all powers" perk: no cooldown afterwards, and an active power-up gets a second duration
    public void ActivateSpecial()
    {
        Init();
        if (level == 0)
            return;

        if (IsActive)
            activeDuration += CalculateActualDuration();
        else
            StartActive(State.ActiveSpecial);
    }

    private void StartActive(State state)
    {
        currentState = state;
        // Stamping before ActivateInternal and the event lets listeners read a correct
        // DurationRemaining.
        activatedTime = Time.time;
        ActivateInternal();

        if (OnActivated != null)
            OnActivated();
    }

    protected virtual void ActivateInternal()
    {
        activeDuration = CalculateActualDuration();
        activeCooldown = CalculateActualCooldown();
    }

    public virtual void Deactivate()
    {
        // ActiveSpecial, or a cooldown of zero or less, goes straight to Ready.
        currentState = currentState == State.ActiveSpecial || activeCooldown <= 0f ? State.Ready : State.Cooldown;

        if (OnDeactivated != null)
            OnDeactivated();
    }

    public void ResetCooldown()
    {
        if (currentState == State.Cooldown)
            currentState = State.Ready;
    }

    public virtual float CalculateActualDuration()
    {
        return powerUpData.duration;
    }

    public virtual float CalculateActualCooldown()
    {
        return powerUpData.cooldown;
    }

    public virtual string GetDescriptionDynamicValueString()
    {
        return string.Empty;
    }

    public virtual string GetNextLevelDifferenceValueString()
    {
        return string.Empty;
    }

    public string GetFormattedShortDescription()
    {
        return string.Format(Language.Get(powerUpData.descriptionKey, "Game"), GetDescriptionDynamicValueString());
    }

    public string GetFormattedNextLevelDifference()
    {
        return string.Format(Language.Get("ui_textformat_powerup_nextlevel", "Game"), GetNextLevelDifferenceValueString());
    }

    public void ChooseTalent(int talentIndex)
    {
        SetTalent(talentIndex + 1);
    }

    protected virtual void SetTalent(int talent)
    {
        if (OnTalentChanged != null)
            OnTalentChanged();
    }

    protected virtual int GetTalent()
    {
        return 0;
    }

    public virtual string GetTalentAnalyticsName()
    {
        return "None";
    }

    public virtual void PrestigeReset()
    {
        currentState = State.Ready;
        // Setting the field directly means OnUnlocked is not raised; SetTalent(0) clears the
        // talent.
        currentLevel = 0;
        activatedTime = -1f;
        SetTalent(0);
    }

    public PowerUpSaveData GetSaveData()
    {
        PowerUpSaveData data = new PowerUpSaveData();
        data.Lvl = level;
        data.Talent = GetTalent();
        // A ready power-up saves no activation time. Otherwise the current time is dated back by
        // the seconds since activation, so an activation 12 seconds ago saves UtcNow minus 12
        // seconds.
        if (currentState != State.Ready)
            data.LastActivate = DateTime.UtcNow.AddSeconds(activatedTime - Time.time);
        return data;
    }

    // Restores the level and talent; an activation still running resumes, one still cooling down keeps cooling
    public void LoadSaveData(PowerUpSaveData data)
    {
        Init();
        // Set directly, so loading a level never raises OnUnlocked.
        currentLevel = data.Lvl;
        SetTalent(data.Talent);

        if (data.LastActivate != default(DateTime))
        {
            float elapsed = (float)(DateTime.UtcNow - data.LastActivate).TotalSeconds;
            // With duration 10 and cooldown 30, a save from 6 seconds ago resumes as active, one
            // from 25 seconds ago cools down with 5 seconds left, and one from 40 seconds ago
            // changes no state.
            if (elapsed < CalculateActualDuration())
            {
                StartActive(State.Active);
                // Dating the stamp back after StartActive leaves only the remaining time;
                // OnActivated has already fired by then.
                activatedTime = Time.time - elapsed;
            }
            else if (elapsed < CalculateActualCooldown())
            {
                currentState = State.Cooldown;
                activatedTime = Time.time - elapsed;
                activeCooldown = CalculateActualCooldown();
            }
        }

        if (OnDataLoaded != null)
            OnDataLoaded();
    }
}
