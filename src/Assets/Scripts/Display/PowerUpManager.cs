/*
 * Creates the skill-bar power-ups in code and fills in data for the special power-ups assigned to
 * its fields. It saves the skills' state and the gold boost's state under the "PowerUp" key. Each
 * nested special type changes game state in ActivateInternal and, where the effect lasts, undoes
 * it in Deactivate. The powerUps array drives the reset cost, bulk activation, prestige reset and
 * save order. GetSpriteData builds one shared sprite collection on demand.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

// The skills of the skill bar and the pearl perks; saves their levels, talents and activations
public class PowerUpManager : MonoSingleton<PowerUpManager>, ISaveGameDataHandler
{
    // Activates for its duration: every monster that is alive or settles meanwhile dies at once (Killer Crab)
    public class InstantKillSpecialPowerUp : PowerUp
    {
        protected override void ActivateInternal()
        {
            base.ActivateInternal();
            // Subscribes first, then kills the monster already on screen, so the current monster
            // and every monster that settles while the skill lasts both die. Deactivate removes
            // the handler again.
            MonsterSystem.Instance.OnMonsterSettled += KillMonster;
            if (MonsterSystem.Instance.ActiveMonster != null)
                KillMonster(MonsterSystem.Instance.ActiveMonster);
        }

        public override void Deactivate()
        {
            base.Deactivate();
            MonsterSystem.Instance.OnMonsterSettled -= KillMonster;
        }

        private void KillMonster(Monster monster)
        {
            // Monsters not in the Alive state are left alone; a living monster takes damage equal
            // to its current health.
            if (monster.CurrentState == Monster.State.Alive)
                monster.ReceiveDamage(monster.CurrentHealth);
        }
    }

    // Pays out many monsters' worth of gold at once (Golden Ray)
    public class MassiveGoldSpecialPowerUp : PowerUp
    {
        public float monsterGoldMultiplier = 500f;

        protected override void ActivateInternal()
        {
            base.ActivateInternal();
            BigNumber gold = CalculateGold();
            PlayerSystem.Instance.AddGold(gold);
            CoinManager.Instance.CreateCoinExplosion(gold);
        }

        private BigNumber CalculateGold()
        {
            // Example: level gold 200, multiplier 500 and GoldenRayGoldBoost 20 give 200 × 500 ×
            // 1.2 = 120 000, which is then rounded. With no boost the factor is 1.
            return BigNumber.Round(PlayerSystem.Instance.GetCurrentLevelMonsterGold() * monsterGoldMultiplier
                * (1f + GlobalStatSystem.Instance.GoldenRayGoldBoost / 100f));
        }

        public override string GetDescriptionDynamicValueString()
        {
            // The description shows what an activation would pay at this moment, since both use
            // CalculateGold.
            return CalculateGold().ToGameDisplayString();
        }
    }

    // Ends the cooldowns of all skills (Temporal Flux)
    public class RefreshSkillSpecialPowerUp : PowerUp
    {
        protected override void ActivateInternal()
        {
            base.ActivateInternal();
            // powerUps holds only the skill-bar power-ups built in CreatePowerUps, so the special
            // power-ups' cooldowns are not touched.
            foreach (PowerUp powerUp in Instance.powerUps)
                powerUp.ResetCooldown();
        }
    }

    // Taps for the player: constant damage of many crab hits a second (Tapper Crab)
    public class AutoTapSpecialPowerUp : PowerUp
    {
        public int tapsPerSecond = 10;

        private Stat autoTapDamage;

        protected override void ActivateInternal()
        {
            base.ActivateInternal();
            // With tapsPerSecond at 10, the stat value is 10 × 100 = 1000. The instance is kept so
            // that Deactivate can remove the same stat.
            autoTapDamage = new Stat(Stat.Type.ConstantDamageToMonster, tapsPerSecond * 100);
            GlobalStatSystem.Instance.AddStat(autoTapDamage);
        }

        public override float CalculateActualDuration()
        {
            // Example: a base result of 30 s and a TapperCrabDurationIncrease of 50 give 30 × 1.5
            // = 45 s.
            return base.CalculateActualDuration() * (1f + GlobalStatSystem.Instance.TapperCrabDurationIncrease / 100f);
        }

        public override void Deactivate()
        {
            base.Deactivate();
            GlobalStatSystem.Instance.RemoveStat(autoTapDamage);
        }
    }

    /// <summary>
    /// Pearls charged for each skill that is still cooling down.
    /// </summary>
    public int resetCooldownCostPerPowerUp = 10;

    public MonsterGoldBoostSpecialPowerUp monsterGoldBoostSpecialPowerUp;
    public InstantKillSpecialPowerUp instantKillSpecialPowerUp;
    public MassiveGoldSpecialPowerUp massiveGoldSpecialPowerUp;
    public RefreshSkillSpecialPowerUp refreshSkillSpecialPowerUp;
    public AutoTapSpecialPowerUp autoTapSpecialPowerUp;

    private readonly tk2dSpriteCollectionData[] spriteCollection = new tk2dSpriteCollectionData[1];

    public PowerUp[] powerUps { get; private set; }

    protected override void init()
    {
        // A repeated init returns at once, so the power-ups are not built twice.
        if (isInit)
            return;

        base.init();
        // The power-ups exist before registration, so powerUps is filled whenever the save system
        // hands data to LoadSaveGameData.
        CreatePowerUps();
        SaveGameSystem.Instance.RegisterSaveGameData("PowerUp", this);
    }

    // What the scene holds in the game: the skills and the data of every power-up
    private void CreatePowerUps()
    {
        // Each skill gets its own new GameObject and component, with its data and tuning values
        // written here. GeneticSplit has four talents and GoldenLeech has three.
        ExtraPlayerCreaturePowerUp geneticSplit = new GameObject("GeneticSplit").AddComponent<ExtraPlayerCreaturePowerUp>();
        geneticSplit.powerUpData = new PowerUpData
        {
            nameKey = "powerup_geneticsplit_name", descriptionKey = "powerup_geneticsplit_desc", iconSpriteName = "ui_skill_geneticsplit",
            unlockLevelRequirement = 10, duration = 30f, cooldown = 600f,
            talents = new[]
            {
                new SelectedTalentData { nameKey = "talent_geneticsplit_1_name", descriptionKey = "talent_geneticsplit_1_desc", iconSpriteName = "ui_skill_geneticsplit_talent1" },
                new SelectedTalentData { nameKey = "talent_geneticsplit_2_name", descriptionKey = "talent_geneticsplit_2_desc", iconSpriteName = "ui_skill_geneticsplit_talent2" },
                new SelectedTalentData { nameKey = "talent_geneticsplit_3_name", descriptionKey = "talent_geneticsplit_3_desc", iconSpriteName = "ui_skill_geneticsplit_talent3" },
                new SelectedTalentData { nameKey = "talent_geneticsplit_4_name", descriptionKey = "talent_geneticsplit_4_desc", iconSpriteName = "ui_skill_geneticsplit_talent4" },
            },
        };
        geneticSplit.damageIncreaseBase = 50;
        geneticSplit.damageIncreasePerLevel = 10;
        geneticSplit.talentIncreasedDurationMultiplier = 0.5f;
        geneticSplit.talentSpeedMultiplier = 50;

        GoldPowerUp goldenLeech = new GameObject("GoldenLeech").AddComponent<GoldPowerUp>();
        goldenLeech.powerUpData = new PowerUpData
        {
            nameKey = "powerup_goldenleech_name", descriptionKey = "powerup_goldenleech_desc", iconSpriteName = "ui_skill_goldenleech",
            unlockLevelRequirement = 25, duration = 30f, cooldown = 900f,
            talents = new[]
            {
                new SelectedTalentData { nameKey = "talent_goldenleech_1_name", descriptionKey = "talent_goldenleech_1_desc", iconSpriteName = "ui_skill_goldenleech_talent1" },
                new SelectedTalentData { nameKey = "talent_goldenleech_2_name", descriptionKey = "talent_goldenleech_2_desc", iconSpriteName = "ui_skill_goldenleech_talent2" },
                new SelectedTalentData { nameKey = "talent_goldenleech_3_name", descriptionKey = "talent_goldenleech_3_desc", iconSpriteName = "ui_skill_goldenleech_talent3" },
            },
        };
        goldenLeech.goldMultiplierBase = 0.05f;
        goldenLeech.goldMultiplierIncreasePerLevel = 0.01f;
        goldenLeech.tapCooldown = 0.1f;
        goldenLeech.talentIncreasedGoldMultiplier = 0.5f;
        goldenLeech.talentGoldOnMonsterDieMultiplier = 2f;
        goldenLeech.talentDamageByGoldMultiplier = 1f;
        goldenLeech.activateSpecialMinimumMultiplier = 0.1f;

        // This order is the save order: BasicDatas[0] belongs to GeneticSplit and [1] to
        // GoldenLeech, so swapping them would load each skill's save into the other.
        powerUps = new PowerUp[] { geneticSplit, goldenLeech };
        foreach (PowerUp powerUp in powerUps)
            powerUp.transform.SetParent(transform, false);

        // The special power-ups only get their data here, all with zero cooldown. Golden Ray and
        // Temporal Flux have zero duration because their effects happen on activation.
        monsterGoldBoostSpecialPowerUp.powerUpData = new PowerUpData { nameKey = "powerup_goldboost_name", duration = 1800f, cooldown = 0f };
        instantKillSpecialPowerUp.powerUpData = new PowerUpData { nameKey = "powerup_killercrab_name", duration = 10f, cooldown = 0f };
        massiveGoldSpecialPowerUp.powerUpData = new PowerUpData { nameKey = "powerup_goldenray_name", duration = 0f, cooldown = 0f };
        refreshSkillSpecialPowerUp.powerUpData = new PowerUpData { nameKey = "powerup_temporalflux_name", duration = 0f, cooldown = 0f };
        autoTapSpecialPowerUp.powerUpData = new PowerUpData { nameKey = "powerup_tappercrab_name", duration = 30f, cooldown = 0f };
    }

    // Sprites are names here: one collection grows with every icon asked for
    public tk2dSpriteData GetSpriteData(string spriteName)
    {
        // The collection is created lazily on this object the first time an icon is requested.
        if (spriteCollection[0] == null)
            spriteCollection[0] = gameObject.AddComponent<tk2dSpriteCollectionData>();

        tk2dSpriteCollectionData collection = spriteCollection[0];
        int index = collection.GetSpriteIdByName(spriteName, -1);
        if (index < 0)
        {
            // An unknown name gets a new definition holding only that name, appended at the end.
            // The array is replaced, and the new index is the last one.
            List<tk2dSpriteDefinition> definitions = new List<tk2dSpriteDefinition>(collection.spriteDefinitions);
            definitions.Add(new tk2dSpriteDefinition { name = spriteName });
            collection.spriteDefinitions = definitions.ToArray();
            index = definitions.Count - 1;
        }
        return new tk2dSpriteData { Collection = collection, Index = index };
    }

    // Temporal Flux costs pearls for every skill still cooling down
    public int CalculateResetCooldownCost()
    {
        // Example: with resetCooldownCostPerPowerUp at 10 and one of the two skills cooling down,
        // the cost is 1 × 10 = 10. If no skill is cooling down, the cost is 0.
        int count = 0;
        foreach (PowerUp powerUp in powerUps)
        {
            if (powerUp.CooldownRemaining > 0f)
                count++;
        }
        return count * resetCooldownCostPerPowerUp;
    }

    public void StackableActivateAllPowerUps()
    {
        // Calls ActivateSpecial on each skill-bar power-up in array order; the special power-ups
        // are not included.
        foreach (PowerUp powerUp in powerUps)
            powerUp.ActivateSpecial();
    }

    public void PrestigeReset()
    {
        foreach (PowerUp powerUp in powerUps)
            powerUp.PrestigeReset();
    }

    public string GetSaveGameData()
    {
        // Each skill's save data becomes its own JSON string inside the outer JSON. The gold boost
        // is the one special power-up that is saved.
        PowerUpManagerSaveData saveData = new PowerUpManagerSaveData();
        saveData.BasicDatas = new string[powerUps.Length];
        for (int i = 0; i < powerUps.Length; i++)
            saveData.BasicDatas[i] = JsonConvert.SerializeObject(powerUps[i].GetSaveData());
        saveData.BoostData = JsonConvert.SerializeObject(monsterGoldBoostSpecialPowerUp.GetSaveData());
        return JsonConvert.SerializeObject(saveData);
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        PowerUpManagerSaveData saveData = JsonConvert.DeserializeObject<PowerUpManagerSaveData>(dataString);
        // Loads as many entries as both the save and powerUps hold. Extra saved entries are
        // ignored, skills without an entry keep their state, and a null BasicDatas skips the loop.
        for (int i = 0; saveData.BasicDatas != null && i < saveData.BasicDatas.Length && i < powerUps.Length; i++)
            powerUps[i].LoadSaveData(JsonConvert.DeserializeObject<PowerUpSaveData>(saveData.BasicDatas[i]));
        // A null or empty BoostData leaves the gold boost as it is.
        if (!string.IsNullOrEmpty(saveData.BoostData))
            monsterGoldBoostSpecialPowerUp.LoadSaveData(JsonConvert.DeserializeObject<PowerUpSaveData>(saveData.BoostData));
    }
}
