/*
 * Drives the running game through text commands to Program.Execute (tap, wait, click, screen) and
 * checks the monster fight from two sides: the singletons' state and the "path: text" lines that
 * the screen command returns. Each test starts a fresh game with GameDriver.Start. The offline
 * test quits, edits the save on disk and restarts with keepData, so the game reads the edited save
 * back. Event handlers attached to the shared singletons are detached in finally blocks, so a
 * failed assertion doesn't leave them listening to later commands. Most tests end by asserting
 * that the run recorded no exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class MonsterFightTests
{
    /// <summary>
    /// Prefixes of lines in the screen dump. Each line is an object's path, a colon and its text,
    /// so a test matches the prefix followed by the expected value.
    /// </summary>
    const string GoldText = "UIManager/playerGoldText/textMesh: ";
    const string HealthText = "UIManager/monsterHealthText: ";
    const string TimerText = "UIManager/monsterTimerText: ";
    /// <summary>
    /// The upgrade button of the first Krill Queen row in the auto creature list; clicking it once
    /// buys the queen that the offline and tongue tests need.
    /// </summary>
    const string Queen0 = "UIManager/uiAutoCreatureList/scrollableArea/contentLayoutContainer/queen0/upgradeButton";

    /// <summary>
    /// Returns the whole dump as one string, so Assert.Contains can look for any line or any part
    /// of one.
    /// </summary>
    static string Screen()
    {
        return Program.Execute("screen");
    }

    /// <summary>
    /// Reads the current gold as a BigNumber so it compares directly with formula results.
    /// </summary>
    static BigNumber Gold()
    {
        return PlayerSystem.Instance.Gold.ToBigNumber();
    }

    // Taps until the stage is reached (or the rounds run out); with upgradeCrab, buys a crab level after each round
    static void TapUntilProgress(int progress, int rounds, bool upgradeCrab = false)
    {
        // The loop stops as soon as Progress reaches the target. Each round is ten taps, so 20
        // rounds give at most 200 taps.
        for (int i = 0; i < rounds && PlayerSystem.Instance.Progress < progress; i++)
        {
            Program.Execute("tap 10");
            if (upgradeCrab)
            {
                Program.Execute("click UIManager/uiPlayerCreatureList/upgradeButtons0");
            }
        }
        // Uses Equal rather than "at least": the test fails if the rounds run out short of the
        // stage, and also if the taps went past it.
        Assert.Equal(progress, PlayerSystem.Instance.Progress);
    }

    // Quits as the app does, then moves the saved last login back as if the game stayed closed for that long
    static void CloseGameFor(double hours)
    {
        // Quitting comes first so the save exists on disk in its exit state before it is edited.
        Driver.Quit();
        string path = Path.Combine(Application.persistentDataPath, "savegame.txt");
        // The save is JSON whose Data.Player entry is itself a JSON string. It is parsed twice
        // here and written back as a compact string inside the compact outer document.
        JObject file = JObject.Parse(File.ReadAllText(path));
        JObject player = JObject.Parse((string)file["Data"]["Player"]);
        // Moving LastLogin back, for example by 2 hours, makes the next start see a two-hour
        // absence without any real waiting.
        player["LastLogin"] = ((DateTime)player["LastLogin"]).AddHours(-hours);
        file["Data"]["Player"] = player.ToString(Formatting.None);
        File.WriteAllText(path, file.ToString(Formatting.None));
    }

    [Fact]
    public void TapsKillTheMonsterForItsGoldAndTheNextOneSpawns()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        // A fresh game shows the level 1 monster at 10 HP, the base health checked in the formulas
        // test below.
        Assert.Contains(HealthText + "10 HP", Screen());
        List<Monster> died = new List<Monster>();
        List<Monster> spawned = new List<Monster>();
        // The handlers are kept in variables so the very same delegates can be detached in the
        // finally block.
        Action<Monster> onDied = died.Add;
        Action<Monster> onSpawned = spawned.Add;
        MonsterSystem.Instance.OnMonsterDied += onDied;
        MonsterSystem.Instance.OnMonsterSpawned += onSpawned;
        try
        {
            Program.Execute("tap 10");
            // Ten taps hurt the first monster but don't kill it.
            Assert.True(MonsterSystem.Instance.ActiveMonster.CurrentHealth < new BigNumber(10));
            Assert.DoesNotContain(HealthText + "10 HP", Screen());

            // The kill at stage 1 drops 3 gold: 10 HP x 0.25 = 2.5, rounded to 3.
            TapUntilProgress(2, 20);
            Assert.Contains("CoinAmount: 3", Screen()); // the kill's gold floats up
            // Waiting lets the dropped coins reach the counter before the gold and the HUD are
            // read.
            Program.Execute("wait 2");
        }
        finally
        {
            MonsterSystem.Instance.OnMonsterDied -= onDied;
            MonsterSystem.Instance.OnMonsterSpawned -= onSpawned;
        }

        // Exactly one death and one spawn, because the taps stop at stage 2 before the second
        // monster dies.
        Assert.Single(died);
        Assert.Single(spawned);
        Assert.Equal(2, spawned[0].level);
        Assert.Equal(new BigNumber(3), Gold());
        string screen = Screen();
        Assert.Contains(GoldText + "3", screen);
        // The stage 2 monster has 10 x 1.07 = 10.7 health, shown as 11 HP.
        Assert.Contains(HealthText + "11 HP", screen);
        Assert.Contains("UIManager/progressRuler/ProgressRulerText: 2 M", screen);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void BossTimerRunsOutThenFightBossTriesAgainWithTheLongerTimer()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        // Stage 10 is a mini boss stage, so the boss timer starts once that monster spawns.
        TapUntilProgress(10, 60);
        Program.Execute("wait 1");
        Assert.Equal(Monster.Type.MiniBoss, MonsterSystem.Instance.ActiveMonster.type);
        string screen = Screen();
        Assert.Contains("UIManager/bossMessage/messageText: BOSS FIGHT!", screen);
        // One second into the 30 s boss timer, the display reads 29.x.
        Assert.Contains(TimerText + "29.", screen);

        // The timer runs out: the player is sent back a stage and the Fight boss button shows
        Program.Execute("wait 30");
        // Progress drops from 10 back to 9, and a normal monster takes the boss's place.
        Assert.Equal(9, PlayerSystem.Instance.Progress);
        Assert.True(UIManager.Instance.fightBossButton.IsEnabled);
        Assert.False(UIManager.Instance.leaveBossButton.IsEnabled);
        Assert.Equal(Monster.Type.Normal, MonsterSystem.Instance.ActiveMonster.type);
        screen = Screen();
        Assert.DoesNotContain(TimerText, screen);
        Assert.Contains("The boss got away!", screen);

        // With 50% more boss time, Fight boss brings the boss back for 45 s
        Stat bossTime = new Stat(Stat.Type.BossTimeIncrease, 50);
        // BossTimeIncrease 50 is +50%: 30 s x 1.5 = 45 s. One second after the fight starts the
        // timer reads 44.x, and 31 s later 13.x.
        GlobalStatSystem.Instance.AddStat(bossTime);
        // Fight boss puts progress back at 10 and respawns the mini boss.
        Program.Execute("click UIManager/fightBossButton");
        Program.Execute("wait 1");
        Assert.Equal(10, PlayerSystem.Instance.Progress);
        Assert.False(UIManager.Instance.fightBossButton.IsEnabled);
        Assert.Equal(Monster.Type.MiniBoss, MonsterSystem.Instance.ActiveMonster.type);
        Assert.Contains(TimerText + "44.", Screen());
        Program.Execute("wait 31");
        // Still at stage 10 after 32 s: the longer timer has not run out, where the 30 s one would
        // have.
        Assert.Equal(10, PlayerSystem.Instance.Progress);
        Assert.Contains(TimerText + "13.", Screen());

        // Killed in time, the progress goes on
        TapUntilProgress(11, 40);
        Program.Execute("wait 1");
        Assert.DoesNotContain(TimerText, Screen());
        Assert.Equal(Monster.Type.Normal, MonsterSystem.Instance.ActiveMonster.type);
        // Removes the stat so later commands in this run use the base boss time.
        GlobalStatSystem.Instance.RemoveStat(bossTime);
        Assert.Empty(Driver.Exceptions);
    }

    // A boss left waits behind the obstacle. Fought, it lashes its tongue every third of its time at the queen's krill
    // on their way: it sweeps them off, unless they dodge (the dodge shows its text)
    [Fact]
    public void BossTongueLashesAtTheCreaturesOnTheirWay()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        TapUntilProgress(10, 60);
        Program.Execute("wait 1");
        // Leaving the boss keeps the player below it, with the obstacle standing in the way until
        // the boss is fought.
        Program.Execute("click UIManager/leaveBossButton");
        Assert.True(BackgroundManager.Instance.Obstacle.gameObject.activeSelf);
        // Taps normal monsters until 50 gold, the amount the test spends on the first queen, or
        // until 200 taps.
        for (int i = 0; i < 20 && Gold() < new BigNumber(50); i++)
        {
            Program.Execute("tap 10");
        }
        Program.Execute("wait 5"); // the coins fly to the gold counter
        // Opens the menu, switches to the second tab and buys the first queen, then closes the
        // menu so the fight and the creatures show.
        Program.Execute("click UIManager/upgradeMenuButton");
        Program.Execute("click UIManager/uiMenuTabButtons1");
        Program.Execute("click " + Queen0);
        Program.Execute("click UIManager/upgradeMenuButton");
        // With no dodge chance the lash sweeps every creature off, and the obstacle is gone once
        // the fight has started.
        FightAndWaitForLash();
        Assert.False(BackgroundManager.Instance.Obstacle.gameObject.activeSelf);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Creature>());

        // AllCreatureDodgeChanceIncrease 100 makes the creatures dodge, so after the next lash the
        // dodge text shows and creatures remain.
        GlobalStatSystem.Instance.AddStat(new Stat(Stat.Type.AllCreatureDodgeChanceIncrease, 100));
        Program.Execute("click UIManager/leaveBossButton");
        FightAndWaitForLash();
        Assert.Contains("DodgeText: DODGE", Screen());
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Creature>());
        Assert.Empty(Driver.Exceptions);
    }

    static void FightAndWaitForLash()
    {
        Program.Execute("click UIManager/fightBossButton");
        // The tongue is found by name, which works only after Fight boss has spawned the boss.
        Tongue tongue = Driver.Find("Tongue").GetComponent<Tongue>();
        // Polls in 0.03 s steps, at most 400 of them (about 12 s), so the method returns at the
        // first frame of an attack rather than after a fixed wait.
        for (int i = 0; i < 400 && !tongue.IsAttacking; i++)
        {
            Program.Execute("wait 0.03");
        }
        Assert.True(tongue.IsAttacking);
    }

    [Fact]
    public void GoldenMonsterReplacesANormalOneOnceUnlockedAndDropsItsGold()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        Program.Execute("click UIManager/upgradeMenuButton");
        // Every normal monster would turn golden, but before the first prestige not until stage 20 is passed
        GlobalStatSystem.Instance.AddStat(new Stat(Stat.Type.GoldenMonsterChanceIncrease, 4900));
        Assert.Equal(1f, MonsterSystem.Instance.GetGoldenMonsterChance());
        List<Monster.Type> types = new List<Monster.Type>();
        // Records each spawned monster's type in order, so the test can tell which stage first got
        // a golden one.
        Action<Monster> onSpawned = monster => types.Add(monster.type);
        MonsterSystem.Instance.OnMonsterSpawned += onSpawned;
        try
        {
            // Buying a crab level after each round keeps the taps strong enough to reach stage 21
            // within 100 rounds.
            TapUntilProgress(21, 100, true);
            Program.Execute("wait 1");
        }
        finally
        {
            MonsterSystem.Instance.OnMonsterSpawned -= onSpawned;
        }

        // Only the last spawn, the stage 21 monster, is golden; every earlier spawn stayed normal
        // despite the full chance.
        Assert.Equal(Monster.Type.Golden, types[types.Count - 1]);
        Assert.DoesNotContain(Monster.Type.Golden, types.GetRange(0, types.Count - 1));
        Monster golden = MonsterSystem.Instance.ActiveMonster;
        Assert.Equal(Monster.Type.Golden, golden.type);
        Assert.Equal(21, golden.level);
        BigNumber goldenGold = FormulaCalculations.CalculateMonsterGoldAmount(21, Monster.Type.Golden);
        Assert.Equal(new BigNumber(97), goldenGold); // 10 x 1.07^20 x 0.25 x 10

        BigNumber before = Gold();
        TapUntilProgress(22, 40);
        // The kill adds exactly the formula's 97 gold, and it is credited by the time
        // TapUntilProgress returns.
        Assert.Equal(before + goldenGold, Gold());
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void StatsChangeTheFormulasReachTheListenersAndPrestigeKeepsOnlyTheGoldBoost()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        GlobalStatSystem stats = GlobalStatSystem.Instance;
        List<Stat.Type> changed = new List<Stat.Type>();
        Action<Stat.Type> onChanged = changed.Add;
        stats.OnStatsChanged += onChanged;

        Stat goldDropped = new Stat(Stat.Type.GoldDropped, 50);
        Stat damage = new Stat(Stat.Type.AllCreatureDamageIncrease, 100);
        Stat boost = new Stat(Stat.Type.MonsterGoldBoost, 100);
        try
        {
            // Base gold at stage 30, taken before any stat so it can be compared with the boosted
            // amount.
            BigNumber gold = FormulaCalculations.CalculateMonsterGoldAmount(30, Monster.Type.Normal);
            stats.AddStat(goldDropped);
            // GoldDropped 50 raises the drop by half, so the expected value is gold x 1.5,
            // rounded.
            Assert.Equal(BigNumber.Round(gold * 1.5d), FormulaCalculations.CalculateMonsterGoldAmount(30, Monster.Type.Normal));
            stats.AddStat(goldDropped);
            // Adding the same Stat object a second time leaves GoldDropped at 50 and raises no
            // second event, as the list checked below shows.
            Assert.Equal(50, stats.GoldDropped);

            // The crabs listen: their damage on the HUD doubles
            Assert.Contains("UIManager/crabDamageText: Crab damage: 1", Screen());
            stats.AddStat(damage);
            // The short wait lets the HUD redraw the crab damage after the stats event.
            Program.Execute("wait 0.1");
            Assert.Contains("UIManager/crabDamageText: Crab damage: 2", Screen());
            stats.RemoveStat(damage);
            Program.Execute("wait 0.1");
            Assert.Contains("UIManager/crabDamageText: Crab damage: 1", Screen());
            // One event per change: the first GoldDropped add, then the damage add and the damage
            // remove.
            Assert.Equal(new[] { Stat.Type.GoldDropped, Stat.Type.AllCreatureDamageIncrease, Stat.Type.AllCreatureDamageIncrease }, changed);

            stats.AddStat(boost);
            stats.AddStat(damage);
            stats.AddStat(new Stat(Stat.Type.CustomCreatureDamageIncrease, 10));
            // Prestige zeroes the run's stats but keeps MonsterGoldBoost at 100.
            stats.PrestigeReset();
            Assert.Equal(0, stats.CustomCreatureDamageIncrease);
            Assert.Equal(0, stats.GoldDropped);
            Assert.Equal(0, stats.AllCreatureDamageIncrease);
            Assert.Equal(100, stats.MonsterGoldBoost);
            // RemoveStat still takes the kept boost away after the prestige.
            stats.RemoveStat(boost);
            Assert.Equal(0, stats.MonsterGoldBoost);
        }
        finally
        {
            stats.OnStatsChanged -= onChanged;
        }
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void OfflineGoldShowsOnTheNextStartAndIsCollectedOrDoubledByAnAd()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        // Loops on DisplayedGold, the counter's value, stopping at 50 shown or after 600 taps.
        for (int i = 0; i < 60 && PlayerSystem.Instance.DisplayedGold < new BigNumber(50); i++)
        {
            Program.Execute("tap 10");
        }
        Program.Execute("wait 2");
        Program.Execute("click UIManager/upgradeMenuButton");
        Program.Execute("click UIManager/uiMenuTabButtons1");
        Program.Execute("click " + Queen0);
        // The single queen gives 4 DPS, the rate the offline gold is computed from.
        Assert.Equal(new BigNumber(4), AutoCreatureSystem.Instance.TotalAutoCreatureDPS);

        // Two hours away: the Krill Queen's 4 DPS earn a quarter gold per damage, one gold a second
        CloseGameFor(2);
        GameDriver.Start(keepData: true);
        Program.Execute("wait 2");
        // 2 h = 7200 s at 1 gold a second. The range accepts a little more than 7200 for the time
        // between quitting and starting.
        BigNumber offline = PlayerSystem.Instance.UncollectedOfflineGold.ToBigNumber();
        Assert.True(offline >= new BigNumber(7200) && offline < new BigNumber(7300));
        OfflineGoldPopUp popUp = PopUpManager.Instance.offlineGoldPopUp;
        // The offline popup is on top of the popup stack right after the start.
        Assert.Same(popUp, PopUpManager.Instance.PeekStack());
        Assert.Contains("PopUpManager/offlineGoldPopUp/goldText/textMesh: 7.2K", Screen());
        BigNumber before = Gold();
        Program.Execute("click PopUpManager/offlineGoldPopUp/collectButton");
        // Collect adds the pooled amount to gold at once, clears it and hides the popup.
        Assert.Equal(before + offline, Gold());
        Assert.Equal(BigNumber.ZERO, PlayerSystem.Instance.UncollectedOfflineGold.ToBigNumber());
        Assert.False(popUp.gameObject.activeSelf);
        Program.Execute("wait 2");
        // Once the counter settles, it shows the total in the game's number format.
        Assert.Contains(GoldText + NumberUtils.ToGameDisplayString(Gold()), Screen());

        // Away again: the ad adds the same again (offlineGoldBonusMultiplier 1)
        CloseGameFor(2);
        GameDriver.Start(keepData: true);
        Program.Execute("wait 2");
        offline = PlayerSystem.Instance.UncollectedOfflineGold.ToBigNumber();
        before = Gold();
        // Watching the ad doubles the shown amount, 7.2K becoming 14.4K, because multiplier 1 adds
        // the amount once more.
        Program.Execute("click PopUpManager/offlineGoldPopUp/watchAdButton");
        Program.Execute("wait 2");
        Assert.Contains("PopUpManager/offlineGoldPopUp/goldText/textMesh: 14.4K", Screen());
        Program.Execute("click PopUpManager/offlineGoldPopUp/collectAdRewardButton");
        // The gold gained is the offline amount plus a rounded bonus of the same size.
        Assert.Equal(before + (offline + BigNumber.Round(offline)), Gold());
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void GoldBoostNeedsTheInternetThenAnAdDoublesTheMonsterGold()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        MonsterGoldBoostPopUp popUp = PopUpManager.Instance.monsterGoldBoostPopUp;
        Program.Execute("click UIManager/monsterGoldBoostButton");
        Assert.Same(popUp, PopUpManager.Instance.PeekStack());

        // Sets the reachability the game reads to no connection, so the watch is refused and the
        // internet-required popup is pushed instead.
        Application.internetReachability = NetworkReachability.NotReachable;
        Program.Execute("click PopUpManager/monsterGoldBoostPopUp/watchAdButton");
        Assert.Same(PopUpManager.Instance.internetRequiredPopUp, PopUpManager.Instance.PeekStack());
        Assert.Contains("An internet connection is required.", Screen());
        Assert.False(PowerUpManager.Instance.monsterGoldBoostSpecialPowerUp.IsActive);
        // Escape closes the top popup and goes back to the boost popup.
        Program.Execute("key Escape");

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Program.Execute("click PopUpManager/monsterGoldBoostPopUp/watchAdButton");
        // A watch while online turns the boost on and adds MonsterGoldBoost 100, which is +100%
        // gold.
        Assert.True(PowerUpManager.Instance.monsterGoldBoostSpecialPowerUp.IsActive);
        Assert.Equal(100, GlobalStatSystem.Instance.MonsterGoldBoost);
        Program.Execute("key Escape");
        Program.Execute("wait 2");
        // The boost runs 30 minutes: two seconds in, the button shows 29:5x and can't be pressed
        // again.
        Assert.Contains("UIManager/monsterGoldBoostButton/activeGroup/timeText: 29:5", Screen());
        Assert.False(UIManager.Instance.monsterGoldBoostButton.IsEnabled);

        // The first monster drops 10 x 0.25 x 2 gold instead of 3
        TapUntilProgress(2, 20);
        // The first kill gives 10 x 0.25 x 2 = 5 instead of 3.
        Assert.Equal(new BigNumber(5), Gold());
        // Only the watch that went online counts
        Assert.Contains("\"BoostCount\":1", PlayerSystem.Instance.GetSaveGameData());
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void MonsterTypeHealthAndGoldFollowTheStage()
    {
        GameDriver.Start();
        // Stage 10 is a mini boss, 49 is normal, and 50 and 100 are bosses.
        Assert.Equal(Monster.Type.Normal, FormulaCalculations.GetMonsterTypeByProgress(1));
        Assert.Equal(Monster.Type.MiniBoss, FormulaCalculations.GetMonsterTypeByProgress(10));
        Assert.Equal(Monster.Type.Normal, FormulaCalculations.GetMonsterTypeByProgress(49));
        Assert.Equal(Monster.Type.Boss, FormulaCalculations.GetMonsterTypeByProgress(50));
        Assert.Equal(Monster.Type.Boss, FormulaCalculations.GetMonsterTypeByProgress(100));

        // Health 10 x 1.07^(level-1), x4 for a mini boss, x10 for a boss; gold a quarter of the health, x3 and x6
        Assert.Equal(new BigNumber(10), FormulaCalculations.CalculateMonsterHealth(1, Monster.Type.Normal));
        // 10 x 1.07^9 ≈ 18.38, and x4 ≈ 73.5 gives 74.
        Assert.Equal(new BigNumber(74), FormulaCalculations.CalculateMonsterHealth(10, Monster.Type.MiniBoss));
        // 10 x 1.07^49 ≈ 275.3, and x10 ≈ 2753.
        Assert.Equal(new BigNumber(2753), FormulaCalculations.CalculateMonsterHealth(50, Monster.Type.Boss));
        // A golden monster has 1.5 times the health: 15 at level 1.
        Assert.Equal(new BigNumber(15), FormulaCalculations.CalculateMonsterHealth(1, Monster.Type.Golden));
        Assert.Equal(new BigNumber(3), FormulaCalculations.CalculateMonsterGoldAmount(1, Monster.Type.Normal));
        // Mini boss gold at stage 10: 18.38 x 0.25 x 3 ≈ 13.8, giving 14. Boss gold at stage 50:
        // 275.3 x 0.25 x 6 ≈ 413.
        Assert.Equal(new BigNumber(14), FormulaCalculations.CalculateMonsterGoldAmount(10, Monster.Type.MiniBoss));
        Assert.Equal(new BigNumber(413), FormulaCalculations.CalculateMonsterGoldAmount(50, Monster.Type.Boss));
        // Golden gold is ten times the normal quarter: 10 x 0.25 x 10 = 25.
        Assert.Equal(new BigNumber(25), FormulaCalculations.CalculateMonsterGoldAmount(1, Monster.Type.Golden));

        // The golden chance: 2% x (1 + stat%), at most 1
        Assert.Equal(0.02f, MonsterSystem.Instance.GetGoldenMonsterChance(), 5);
        Stat chance = new Stat(Stat.Type.GoldenMonsterChanceIncrease, 50);
        GlobalStatSystem.Instance.AddStat(chance);
        // +50% gives 0.02 x 1.5 = 0.03, compared to 5 decimals.
        Assert.Equal(0.03f, MonsterSystem.Instance.GetGoldenMonsterChance(), 5);
        GlobalStatSystem.Instance.RemoveStat(chance);
    }
}
