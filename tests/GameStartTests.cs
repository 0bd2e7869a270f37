/*
 * Checks that a fresh start reaches the main screen with zero gold, gems and relics, meter 1 and a
 * 10 HP monster, and that a save file exists after quitting. It also checks that gold and progress
 * earned by taps survive a quit and restart. GameDriver.Start clears the data folder and writes a
 * named-player save unless keepData is set, so the restart must pass keepData: true to load what
 * the first run saved.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class GameStartTests
{
    [Fact]
    public void StartsToTheMainScreen()
    {
        GameDriver.Start();
        Program.Execute("wait 5");
        string screen = Program.Execute("screen");
        Assert.Contains("UIManager/playerGoldText/textMesh: 0", screen);
        Assert.Contains("UIManager/playerGemText2/textMesh: 0", screen);
        Assert.Contains("UIManager/playerRelicsText2/textMesh: 0", screen);
        Assert.Contains("UIManager/progressRuler/ProgressRulerText: 1 M", screen);
        Assert.Contains("UIManager/monsterHealthText: 10 HP", screen);
        Assert.Empty(Driver.Exceptions);

        Driver.Quit();
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "savegame.txt")));
    }

    [Fact]
    public void RestoresGoldAndProgressAfterARestart()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        Program.Execute("tap 20");
        Program.Execute("wait 30");
        // Read after the taps and the wait, so the restart is compared against what the game held
        // when it quit.
        BigNumber gold = PlayerSystem.Instance.Gold.ToBigNumber();
        int progress = PlayerSystem.Instance.Progress;
        Assert.True(progress > 1);
        Driver.Quit();

        // With keepData true no folder clearing happens and no new save is written, so the game
        // loads the file left by the quit above.
        GameDriver.Start(keepData: true);
        Program.Execute("wait 2");
        Assert.Equal(gold, PlayerSystem.Instance.Gold.ToBigNumber());
        Assert.Equal(progress, PlayerSystem.Instance.Progress);
        Assert.Contains("UIManager/playerGoldText/textMesh: " + NumberUtils.ToGameDisplayString(gold), Program.Execute("screen"));
    }
}
