/*
 * Plays the title screen: the best score text, music and sound settings, the help panel, sharing
 * and the back key. Play.Start(Play.Data) restarts with the same data folder, so saved prefs carry
 * over while statics are cleared. That is how settings kept across a restart are checked.
 */
using System.IO;
using StbImageSharp;
using UnityEngine;
using Xunit;

public class TitleTests
{
    [Fact]
    public void TitleShowsTheBestAndStartsItsParts()
    {
        Play.Start();
        // look writes the scene to the output with positions and texts, which the next asserts
        // search.
        Play.Do("wait 0.5", "look");
        string output = Play.Output.ToString();
        Assert.Contains("HighScore (0, 1.5, 0) text \"best 0m\"", output);
        Assert.Contains("BackgroundMusicController plays BGM_Title at volume 0.8", output);
        Assert.Contains("analytics: started with app key YOUR_UMENG_APP_KEY on channel androidmarket", output);
        // The rank and feedback buttons never appear in the scene.
        Assert.DoesNotContain("WorldRankBtn", output);
        Assert.DoesNotContain("FeedBackBtn", output);
        Assert.Equal("speaker_1", Play.Get<tk2dSlicedSprite>("SoundImg").spriteName);
        Assert.Equal(tk2dCameraResolutionOverride.AutoScaleMode.FitWidth, Play.Get<tk2dCamera>("Main Camera").resolutionOverride[0].autoScaleMode);
        var background = Play.Get<tk2dSprite>("Background");
        float fading = background.color.a;
        Play.Do("wait 0.5");
        float faded = background.color.a;
        Play.Do("wait 0.5");
        // Alpha is below 1, lower half a second later and higher again after another half second,
        // so the background pulses rather than fading once.
        Assert.True(fading < 1 && faded < fading && background.color.a > faded);

        // Written before the restart so the new run reads it from the same folder.
        PlayerPrefs.SetInt("HighScore", 42);
        Play.Start(Play.Data);
        Play.Do("wait 0.1");
        Assert.Equal("best 42m", Play.Get<tk2dTextMesh>("HighScore").text);
    }

    [Fact]
    public void SoundSwitchMutesBothAndIsKeptAfterARestart()
    {
        Play.Start();
        Play.Do("wait 0.1");
        // The -1 default shows the keys were written during the first frame, not merely absent.
        Assert.Equal((int)AudioState.turnOn, PlayerPrefs.GetInt("Game_BGMusicState", -1));
        Assert.Equal((int)AudioState.turnOn, PlayerPrefs.GetInt("Game_SoundEffectState", -1));
        Play.Do("click SoundBtn");
        Assert.Equal((int)AudioState.turnOff, PlayerPrefs.GetInt("Game_BGMusicState"));
        Assert.Equal((int)AudioState.turnOff, PlayerPrefs.GetInt("Game_SoundEffectState"));
        Assert.Equal(0, BackgroundMusicController.Instance.audio.volume);
        Assert.Equal(0, EffectMusicController.Instance.audio.volume);
        Assert.Equal("speaker_2", Play.Get<tk2dSlicedSprite>("SoundImg").spriteName);

        Play.Start(Play.Data);
        Play.Do("wait 0.1");
        // After the restart the title music starts at volume 0.
        Assert.Contains("plays BGM_Title at volume 0", Play.Output.ToString());
        Assert.Equal("speaker_2", Play.Get<tk2dSlicedSprite>("SoundImg").spriteName);
        Play.Do("click SoundBtn");
        // Switching back on restores music to 0.8 and effects to 0.5.
        Assert.Equal(0.8f, BackgroundMusicController.Instance.audio.volume);
        Assert.Equal(0.5f, EffectMusicController.Instance.audio.volume);
        Assert.Equal("speaker_1", Play.Get<tk2dSlicedSprite>("SoundImg").spriteName);
    }

    [Fact]
    public void HelpPanelSlidesInAndBack()
    {
        Play.Start();
        var panel = Play.Find("HelpPanel").transform;
        Play.Do("click HelpBtn", "wait 0.3");
        // The panel slides to x 0 in 0.3 s, and a tap sends it back to -8.5.
        Assert.Equal(0, panel.position.x, 3);
        Play.Do("tap HelpPanel", "wait 0.3");
        Assert.Equal(-8.5, panel.position.x, 3);
    }

    [Fact]
    public void ShareWritesThePlaceholderAndHandsItToAndroid()
    {
        Play.Start();
        Play.Do("click ShareBtn", "wait 0.1");
        string image = Play.Data + "/shareImage.png";
        // The placeholder written from the title is 64 pixels wide, and its path is what the
        // Android share call receives.
        Assert.Equal(64, ImageResult.FromMemory(File.ReadAllBytes(image)).Width);
        Assert.Contains($"android: ShareContent(#别停下来#用你的手指来逃脱死亡吧！, {image})", Play.Output.ToString());
    }

    [Fact]
    public void BackKeyOnTheTitleQuits()
    {
        Play.Start();
        Play.Do("wait 0.1");
        // Quit stays false until Escape is pressed on the title.
        Assert.False(Host.quit);
        Play.Do("key Escape");
        Assert.True(Host.quit);
    }
}
