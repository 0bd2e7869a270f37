/*
 * Drives the running game through its settings menu and checks music, sound, power saving, sign-in
 * and credits. Clicks go to UI paths through Program.Execute. AudioManager's repeat delay and loop
 * handling are also exercised by calling it directly. Several tests quit with Driver.Quit and
 * start again with keepData: true, so a setting passes only if it is read back from the save.
 * AudioSource.Played records clip names as they play, and PlayedCount counts them; the zero
 * main-theme count after a restart shows each start begins a new record.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    /// <summary>
    /// Path prefix of the settings popup's children; a child name is appended to form a click
    /// target.
    /// </summary>
    private const string Menu = "PopUpManager/menuPopUp/";
    /// <summary>
    /// The first perk row of the shop, whose description buttons turn its card over.
    /// </summary>
    private const string PerkRow = "UIManager/uiShop/scrollableArea/contentLayoutContainer/perksListItemTemplate0/";

    private static int PlayedCount(string clip)
    {
        // Counts every play of the clip in this run, so a repeated play counts again.
        return AudioSource.Played.Count(name => name == clip);
    }

    [Fact]
    public void MusicAndSoundOffSilenceTheGameAndHoldAfterARestart()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        AudioManager audio = AudioManager.Instance;
        // Music is on by default: the main theme has started exactly once within two seconds, at
        // full volume.
        Assert.Equal(1, PlayedCount("MAIN_THEME.ogg"));
        Assert.True(audio.m_bgm.isPlaying);
        Assert.Equal(1f, audio.m_bgm.volume);

        // A shop perk's card turns over with a slide sound
        Program.Execute("click UIManager/uiMenuTabButtons4");
        Program.Execute("click " + PerkRow + "showDescButton");
        Assert.Equal(1, PlayedCount("MENU_SLIDE.ogg"));

        // Turns both music and sound off; the one second wait gives the music volume time to reach
        // 0 before it is checked.
        Program.Execute("click UIManager/settingsMenuButton");
        Program.Execute("click " + Menu + "musicButton");
        Program.Execute("click " + Menu + "soundButton");
        Program.Execute("wait 1");
        Assert.False(audio.m_bgmOnOff);
        Assert.False(audio.m_sfxOnOff);
        Assert.Equal(0f, audio.m_bgm.volume);

        Program.Execute("click " + Menu + "closeButton");
        Program.Execute("click " + PerkRow + "hideDescButton");
        // Still 1, because turning the card back with sound off plays no further slide.
        Assert.Equal(1, PlayedCount("MENU_SLIDE.ogg"));
        Driver.Quit();

        // keepData: true reuses the saved data, so both off switches must come back from the save;
        // with music off the theme is never started.
        GameDriver.Start(keepData: true);
        Program.Execute("wait 2");
        // Fetched again, since the earlier reference belongs to the run that was quit.
        audio = AudioManager.Instance;
        Assert.False(audio.m_bgmOnOff);
        Assert.False(audio.m_sfxOnOff);
        Assert.False(audio.m_bgm.isPlaying);
        Assert.Equal(0, PlayedCount("MAIN_THEME.ogg"));

        // Music back on plays the main theme again
        Program.Execute("click UIManager/settingsMenuButton");
        Program.Execute("click " + Menu + "musicButton");
        Program.Execute("wait 1");
        Assert.True(audio.m_bgmOnOff);
        Assert.True(audio.m_bgm.isPlaying);
        Assert.Equal(1f, audio.m_bgm.volume);
        // Driver.Exceptions gathers exceptions raised while the game ran, and it must stay empty.
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void PowerSavingLowersTheFrameRateAndTurnsEffectsOffUntilTurnedBackOn()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        // 60 fps with floating text shown are the defaults before power saving is touched.
        Assert.Equal(60, Application.targetFrameRate);
        Assert.True(UIManager.Instance.showFloatingText);

        Program.Execute("click UIManager/settingsMenuButton");
        Program.Execute("click " + Menu + "powerSavingUI/button");
        // One click turns power saving on: the frame rate drops to 30, vSync goes off, and
        // floating text and creature effects stop.
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.False(UIManager.Instance.showFloatingText);
        Assert.False(CreatureSpawnManager.Instance.hasEffect);
        Assert.True(GameManager.Instance.IsPowerSaveMode);
        Assert.True(PopUpManager.Instance.menuPopUp.powerSavingUI.tk2dToggle.IsOn);
        Driver.Quit();

        GameDriver.Start(keepData: true);
        Program.Execute("wait 2");
        // After the restart the state comes from the save before the menu is opened; the toggle is
        // checked once the menu is open.
        Assert.Equal(30, Application.targetFrameRate);
        Assert.False(UIManager.Instance.showFloatingText);
        Assert.False(CreatureSpawnManager.Instance.hasEffect);
        Assert.True(GameManager.Instance.IsPowerSaveMode);
        Program.Execute("click UIManager/settingsMenuButton");
        Assert.True(PopUpManager.Instance.menuPopUp.powerSavingUI.tk2dToggle.IsOn);

        Program.Execute("click " + Menu + "powerSavingUI/button");
        // Turning it off restores 60 fps with vSync 1, along with floating text and effects.
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(1, QualitySettings.vSyncCount);
        Assert.True(UIManager.Instance.showFloatingText);
        Assert.True(CreatureSpawnManager.Instance.hasEffect);
        Assert.False(GameManager.Instance.IsPowerSaveMode);
        Assert.False(PopUpManager.Instance.menuPopUp.powerSavingUI.tk2dToggle.IsOn);
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void SignInButtonShowsSignedOutAndAsksToConnect()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        Program.Execute("click UIManager/settingsMenuButton");
        // "screen" returns the visible UI as "path: text" lines, so the button is matched by its
        // full path and label together.
        Assert.Contains(Menu + "loginButton/textMesh: Sign in", Program.Execute("screen"));

        // Console output is captured around the click to read the sign-in message, and restored in
        // finally so a throwing click cannot leave Console redirected for later tests.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Program.Execute("click " + Menu + "loginButton");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("game services: sign-in failed (not signed in)", output.ToString());
        // After the failed sign-in the label still reads Sign in.
        Assert.Contains(Menu + "loginButton/textMesh: Sign in", Program.Execute("screen"));
    }

    [Fact]
    public void CreditsListLogoWebsiteVersionAndTheMakerThenClose()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        Program.Execute("click UIManager/settingsMenuButton");
        Program.Execute("click " + Menu + "creditsButton");
        Program.Execute("wait 1");

        const string layout = "PopUpManager/creditsPopUp/autoLayout/";
        // Keeps only the credits layout lines and cuts each one to the text after its first ": ",
        // giving the labels in screen order.
        string[] credits = Program.Execute("screen").Split(Environment.NewLine)
            .Where(line => line.StartsWith(layout))
            .Select(line => line.Substring(line.IndexOf(": ") + 2))
            .ToArray();
        // Exactly these four text labels, in order; the two logos have no text and are found by
        // name below.
        Assert.Equal(new[]
        {
            "www.evmevan.example", "3.3.0", "Producer", "Evmevan",
        }, credits);
        Assert.NotNull(Driver.Find(layout + "CreditsLogo(Clone)"));
        Assert.NotNull(Driver.Find(layout + "CreditsEndLogo(Clone)"));
        Assert.True(PopUpManager.Instance.creditsPopUp.autoLayout.scrollableArea.ContentLength > 148f + 190f);

        Program.Execute("click PopUpManager/creditsPopUp/closeButton");
        // Closing removes every credits line and leaves the settings popup on top of the popup
        // stack.
        Assert.DoesNotContain(layout, Program.Execute("screen"));
        Assert.Same(PopUpManager.Instance.menuPopUp, PopUpManager.Instance.PeekStack());
        Assert.Empty(Driver.Exceptions);
    }

    [Fact]
    public void TheSameSoundAskedTwiceWithinTheDelayPlaysOnce()
    {
        GameDriver.Start();
        Program.Execute("wait 2");
        // Two requests for the same clip at the same moment play it once, while a different clip
        // is not held back by the first.
        AudioManager.Instance.PlaySoundEffect(Audio.BUY_GEM);
        AudioManager.Instance.PlaySoundEffect(Audio.BUY_GEM);
        AudioManager.Instance.PlaySoundEffect(Audio.ARTIFACT_SOLD);
        Assert.Equal(1, PlayedCount("BUY_GEM.ogg"));
        Assert.Equal(1, PlayedCount("ARTIFACT_SOLD.ogg"));

        // After 0.1 seconds the repeat delay has passed, so this request plays, making 2.
        Program.Execute("wait 0.1");
        AudioManager.Instance.PlaySoundEffect(Audio.BUY_GEM);
        Assert.Equal(2, PlayedCount("BUY_GEM.ogg"));

        // A loop played again while it fades out plays on; one stopped while sounds are off stays stopped; music stops unanimated
        AudioManager audio = AudioManager.Instance;
        LoopAudio wings = LoopAudio.GOLDEN_LEECH_WINGS_LOOP;
        // Stopping with a 1 second fade and playing again before the fade ends leaves the loop
        // playing.
        audio.PlayLoopSound(wings);
        audio.StopLoopSound(wings, 1f);
        audio.PlayLoopSound(wings);
        Assert.True(audio.GetLoopSoundSource(wings).isPlaying);
        // Sound effects are off while the loop is stopped, so turning them on again does not
        // restart it.
        audio.ToggleSFX();
        audio.StopLoopSound(wings);
        audio.ToggleSFX();
        Assert.False(audio.GetLoopSoundSource(wings).isPlaying);
        audio.StopBGM(false);
        Assert.False(audio.m_bgm.isPlaying);
    }
}
