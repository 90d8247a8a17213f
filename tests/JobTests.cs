/*
 * Tests the game's jobs through the scene fields that Scenes sets, stepping time by hand with
 * Engine.Frame instead of the real clock. Every test starts from a fresh Boot on its own temporary
 * prefs file, which is deleted afterwards. Calling Boot again on the same file stands for a
 * relaunch, so what a test set before must have reached the file. Tests run one at a time because
 * Engine, Scenes, PlayerPrefs and Time are all static and shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;
using static Scenes;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job of the game, played through the scenes that example/ builds.
public class JobTests : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
    /// <summary>
    /// These are the names the sprites carry when Pick reads them; "scissor" is not the "scissors"
    /// of Scenes, and each index matches the SelectSuit argument.
    /// </summary>
    static readonly string[] sprites = { "rock", "paper", "scissor" };

    public JobTests()
    {
        Boot(prefs);
    }

    public void Dispose() => File.Delete(prefs);

    /// <summary>
    /// Steps whole seconds, one frame each, so any one-second wait finishes in a single frame.
    /// </summary>
    static void Frames(int seconds)
    {
        for (var second = 0; second < seconds; second++)
        {
            Engine.Frame(1f);
        }
    }

    static void Play()
    {
        menu.StartGame();
        // Four seconds cover the countdown's blank step and 3, 2, 1, after which the play panel is
        // up.
        Frames(4);
    }

    static void PlayToTheEnd()
    {
        // Picks rock, paper and scissors in turn, with one second per round for the enemy to
        // answer, and stops at the result; 100 rounds only bound the loop.
        for (var round = 0; round < 100 && !game.resultObj.activeSelf; round++)
        {
            game.SelectSuit(round % 3);
            Engine.Frame(1f);
        }
    }

    [Fact]
    public void MusicStartsAtLaunchAndKeepsPlayingThroughSceneChanges()
    {
        var audio = AudioManager.instance;
        Assert.True(audio.bgmAudioSource.isPlaying);
        menu.StartGame();
        game.Quit();
        Assert.Same(audio, AudioManager.instance);
        Assert.True(audio.bgmAudioSource.isPlaying);
    }

    [Fact]
    public void MuteSilencesTheMusicHidesTheImageAndIsSaved()
    {
        AudioManager.instance.SetVolume(0.5f);
        menu.muteToggle.isOn = true;
        Assert.Equal(0f, AudioManager.instance.bgmAudioSource.volume);
        Assert.False(menu.TargetImage.activeSelf);

        // A relaunch from the same prefs file, so mute and volume must have been saved by the
        // calls above.
        Boot(prefs);
        Assert.Equal(0f, AudioManager.instance.bgmAudioSource.volume);
        Assert.True(menu.muteToggle.isOn);
        Assert.False(menu.TargetImage.activeSelf);
        menu.muteToggle.isOn = false;
        // Unmuting brings back the 0.5 that was set before the relaunch.
        Assert.Equal(0.5f, AudioManager.instance.bgmAudioSource.volume);
        Assert.True(menu.TargetImage.activeSelf);
    }

    [Fact]
    public void TheVolumeSliderOpensAtTheSavedVolumeAndSetsTheMusic()
    {
        menu.OpenSetting();
        setting.volumeSlider.value = 0.4f;
        Assert.Equal(0.4f, AudioManager.instance.bgmAudioSource.volume);

        Boot(prefs);
        Assert.Equal(0.4f, AudioManager.instance.bgmAudioSource.volume);
        menu.OpenSetting();
        Assert.Equal(0.4f, setting.volumeSlider.value);
    }

    [Fact]
    public void AFirstStartPlaysAtFullVolumeAndAMutedStartStaysSilentWhenTheVolumeMoves()
    {
        Assert.False(AudioManager.instance.IsMuted());
        Assert.Equal(1f, AudioManager.instance.bgmAudioSource.volume);
        menu.muteToggle.isOn = true;

        Boot(prefs);
        menu.OpenSetting();
        setting.volumeSlider.value = 0.3f;
        Assert.Equal(0f, AudioManager.instance.bgmAudioSource.volume);
    }

    [Fact]
    public void MenuButtonsOpenTheirScenesWithAClickSound()
    {
        var click = AudioManager.instance.sfxbutton;
        var quit = false;
        Application.quitting += () => quit = true;
        // Stopping the click sound first makes isPlaying prove that this press played it; the
        // loaded scenes are compared in order.
        void Press(Action button, params string[] loaded)
        {
            click.Stop();
            button();
            Assert.True(click.isPlaying);
            Assert.Equal(loaded, Engine.loaded);
        }

        Press(menu.OpenSetting, "Main Menu", "Setting");
        Press(setting.Back, "Main Menu");
        Press(menu.StartGame, "Gameplay");
        // Returns to Main Menu so that QuitGame can be pressed.
        game.Quit();
        Press(menu.QuitGame, "Main Menu");
        Assert.True(quit);
    }

    [Fact]
    public void TheCountdownShowsABlankSecondThenThreeTwoOneThenThePlayPanel()
    {
        menu.StartGame();
        var countdown = game.countdownObj.GetComponent<TextMeshProUGUI>();
        // The countdown text is checked once per second: blank, 3, 2, 1, with the play panel
        // hidden the whole time.
        foreach (var text in new[] { "", "3", "2", "1" })
        {
            Assert.Equal(text, countdown.text);
            Assert.False(game.playObj.activeSelf);
            Engine.Frame(1f);
        }
        Assert.True(game.playObj.activeSelf);
        Assert.False(game.countdownObj.activeSelf);
    }

    [Fact]
    public void APickShowsAtOnceAndTheEnemysASecondLaterWithASound()
    {
        Play();
        game.SelectSuit(2);
        Assert.Equal("scissor", Pick("Player"));
        // Half a second is too early for the enemy's pick; a second one completes the second.
        Engine.Frame(0.5f);
        Assert.Null(Pick("Enemy"));
        Engine.Frame(0.5f);
        Assert.NotNull(Pick("Enemy"));
        Assert.True(game.sfxDamage.isPlaying);
    }

    [Fact]
    public void ThePicksDecideWhoLosesTenHpAndADrawChangesNothing()
    {
        Play();
        float player = 1f, enemy = 1f;
        for (var round = 0; round < 9; round++)
        {
            game.SelectSuit(round % 3);
            Engine.Frame(1f);
            // 0 a draw, 1 the player wins, 2 the enemy wins.
            var outcome = (round % 3 - Array.IndexOf(sprites, Pick("Enemy")) + 3) % 3;
            enemy -= outcome == 1 ? 0.1f : 0f;
            player -= outcome == 2 ? 0.1f : 0f;
            // Compares to three decimals, because subtracting 0.1 again and again as a float
            // drifts a little.
            Assert.Equal(player, game.PlayerHPBar.fillAmount, 3);
            Assert.Equal(enemy, game.EnemyHPBar.fillAmount, 3);
            Assert.Equal(new[] { "clash", "damage2", "damage1" }[outcome], game.sfxDamage.clip.name);
        }
    }

    [Fact]
    public void AMatchEndsAtZeroHpWithTheWinnerShownAndTimeStopped()
    {
        Play();
        // Plays matches until each side has won one.
        var winners = new HashSet<string>();
        // The enemy picks at random, so matches go on until both results have been seen; 40
        // matches bound the loop.
        for (var match = 0; match < 40 && winners.Count < 2; match++)
        {
            PlayToTheEnd();
            // The enemy's bar at zero means the player won; the check below makes sure that one of
            // the bars is zero.
            var playerWon = game.EnemyHPBar.fillAmount == 0f;
            Assert.Equal(0f, Math.Min(game.PlayerHPBar.fillAmount, game.EnemyHPBar.fillAmount));
            Assert.Equal(playerWon ? "Player wins!" : "Enemy wins!", game.resultText.text);
            Assert.Equal(0f, Time.timeScale);
            winners.Add(game.resultText.text);
            game.RestartGame();
            // Restart runs the countdown again, and four seconds get past it.
            Frames(4);
        }
    }

    [Fact]
    public void PauseHoldsTheCountdownAndTheEnemysAnswerUntilResume()
    {
        menu.StartGame();
        game.ShowPopup();
        // Five seconds of frames while paused still leave the countdown on its blank first step.
        Frames(5);
        Assert.True(game.popupObj.activeSelf);
        Assert.Equal("", game.countdownObj.GetComponent<TextMeshProUGUI>().text);
        game.HidePopup();
        Frames(4);
        game.SelectSuit(0);
        game.ShowPopup();
        Frames(5);
        // The enemy's answer is held back while paused and comes within one second after resume.
        Assert.Null(Pick("Enemy"));
        game.HidePopup();
        Assert.False(game.popupObj.activeSelf);
        Engine.Frame(1f);
        Assert.NotNull(Pick("Enemy"));
    }

    [Fact]
    public void RestartBeginsAFreshMatchAndQuitReturnsToTheMenu()
    {
        Play();
        PlayToTheEnd();
        game.RestartGame();
        Assert.Equal(1f, game.PlayerHPBar.fillAmount);
        Assert.Equal(1f, game.EnemyHPBar.fillAmount);
        Assert.False(game.resultObj.activeSelf);
        Engine.Frame(1f);
        Assert.Equal("3", game.countdownObj.GetComponent<TextMeshProUGUI>().text);

        game.ShowPopup();
        game.Quit();
        Assert.Equal(new[] { "Main Menu" }, Engine.loaded);
        // Leaving from a finished or paused match must give back normal time, after the match end
        // set it to zero.
        Assert.Equal(1f, Time.timeScale);
    }
}
