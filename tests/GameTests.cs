/*
 * Plays whole runs of the game through Play's commands and checks the scene, the score texts, the
 * saved best three and the time scale after each step. Each test first calls Play.Start, which
 * clears statics and makes a new data folder. It then presses buttons, keys and taps by object
 * name and moves time on with wait. Stage tiles are looked up by name on each use, because tiles
 * are destroyed and added while a run goes on.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Instantiated tiles carry the "(Clone)" suffix, so only placed tiles match. The list keeps
    /// Host.Objects order, and the tests take index 0 as the lowest, first-built tile.
    /// </summary>
    static List<GameObject> Stages() => Host.Objects.Where(go => go.name == "Stage(Clone)").ToList();

    static string Text(string name) => Play.Get<tk2dTextMesh>(name).text;

    /// <summary>
    /// Read through the accessor on each use rather than cached, because Play.Start clears static
    /// fields between runs.
    /// </summary>
    static bool GameOver => GlobalDataController.GetInstance().isGameOver;

    [Fact]
    public void GameStartBuildsTheScene()
    {
        Play.Start();
        Play.Do("click StartBtn", "wait 0.5");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Contains("BackgroundMusicController plays BGM_InGame at volume 0.4", Play.Output.ToString());
        var stages = Stages();
        // Nine tiles are stacked 0.6 apart from y -1.2, so tile 3 sits at y 0.6 and tile 8 at y
        // 3.6.
        Assert.Equal(9, stages.Count);
        for (int i = 0; i < 9; i++)
            Assert.Equal((0, -1.2f + 0.6f * i), (stages[i].transform.localPosition.x, stages[i].transform.localPosition.y));
        Assert.Same(stages[3], Play.Get<HeroController>("Hero").gCurStage);
        Assert.NotNull(Play.Find("Control"));
        // Alpha starts below 1, so a fade of the label is already under way.
        Assert.True(Play.Get<tk2dSprite>("HelpLabel").color.a < 1);
        var rows = Play.Find("AdditivedGround").transform;
        Assert.Equal(5, Host.Objects.Count(go => go.transform.parent == rows));
        Assert.Equal(12, Host.Objects.Count(go => go.name == "Bubble(Clone)"));
        var cloud = Play.Find("Cloud").transform;
        float x = cloud.position.x;
        Play.Do("wait 5");
        // Six units in five seconds is about 1.2 per second. Precision 1 allows for the frame
        // steps.
        Assert.Equal(x + 6, cloud.position.x, 1);
        Play.Do("wait 6");
        // At that speed the cloud would be near x + 13.2 after eleven seconds, so the range shows
        // it has come back to the left, between -6.5 and x + 2.
        Assert.InRange(cloud.position.x, -6.5f, x + 2);
    }

    [Fact]
    public void TilesCrumbleUpTheChainAndGrowAhead()
    {
        Play.Start();
        Play.Do("click StartBtn", "wait 0.1");
        var first = Stages()[0];
        // The tap removes the Help object and puts the lowest tile on its first crumble sprite at
        // once.
        Play.Do("tap Help");
        Assert.Null(Play.Find("Help"));
        Assert.Equal("main_stage_3", first.GetComponent<tk2dSprite>().spriteName);
        Play.Do("wait 0.7");
        Assert.Equal("main_stage_5", first.GetComponent<tk2dSprite>().spriteName);
        // The tile reaches main_stage_5 by 0.7 s and is gone by 1.0 s. The check uses == null
        // because a destroyed engine object compares equal to null while the reference itself
        // stays set.
        Play.Do("wait 0.3");
        Assert.True(first == null);

        // Walk along the links ahead of the crumble while new tiles grow.
        var hero = Play.Get<HeroController>("Hero");
        // Indexed by ChildStageIndex, so 0 presses left, 1 up and 2 right, and each press heads
        // for the tile the current one links to.
        string[] buttons = { "click LeftButton", "click UpButton", "click RightButton" };
        for (int i = 0; i < 16; i++)
            Play.Do(buttons[hero.gCurStage.GetComponent<StageController>().ChildStageIndex], "wait 0.2");
        Assert.False(GameOver);
        Assert.Equal("16m", Text("Num"));
        // Rounded to three decimals so places built from 0.6 steps that differ only by float error
        // count as one place.
        var places = Stages().Select(s => (Round(s.transform.localPosition.x), Round(s.transform.localPosition.y))).ToList();
        Assert.True(places.Count > 9);
        Assert.All(places, p => Assert.InRange(p.Item1, -2.4, 2.4));
        // No two tiles share a place.
        Assert.Equal(places.Count, places.Distinct().Count());
        // Some tile still shows the untouched sprite, so new tiles keep appearing ahead of the
        // crumble.
        Assert.Contains(Stages(), s => s.GetComponent<tk2dSprite>().spriteName == "main_stage_3");
    }

    static double Round(float value) => System.Math.Round(value, 3);

    [Fact]
    public void MovesHopAlongTheLinksAndScrollTheScene()
    {
        Play.Start();
        Play.Do("click StartBtn", "wait 0.5");
        var hero = Play.Get<HeroController>("Hero");
        float y = hero.transform.localPosition.y;
        var lowestRow = Host.Objects.First(go => go.transform.parent == Play.Find("AdditivedGround").transform);
        // Two presses with no wait between them make only one hop: the hero rises one tile of 0.6
        // and the count reads 1m.
        Play.Do("click UpButton", "click UpButton", "wait 0.1");
        Assert.Equal(y + 0.6, hero.transform.localPosition.y, 3);
        Assert.Equal("1m", Text("Num"));
        // The middle ground scrolls down by the same tile height.
        Assert.Equal(-0.6, Play.Find("MiddleGround").transform.position.y, 3);
        Assert.Equal(0.2495f, GlobalDataController.GetInstance().fTime, 4);
        Play.Do("key UpArrow", "wait 0.1", "key UpArrow", "wait 0.1", "key UpArrow", "wait 0.1");
        // After four hops the first ground row is at y -3.
        Assert.Equal(-3, lowestRow.transform.localPosition.y, 3);
        // Set to 0.2 by hand so the next assert can show that a hop leaves it there, while the
        // first hop changed it to 0.2495.
        GlobalDataController.GetInstance().fTime = 0.2f;
        Play.Do("click UpButton", "wait 0.1");
        Assert.Equal(0.2f, GlobalDataController.GetInstance().fTime);
        // On the fifth hop that row moves from -3 up to 12, and the hero stands on the ninth tile
        // found.
        Assert.Equal(12, lowestRow.transform.localPosition.y, 3);
        Assert.Equal("5m", Text("Num"));
        Assert.Same(Stages()[8], hero.gCurStage);
    }

    [Fact]
    public void StepIntoNothingEndsTheRunWithTheBestThree()
    {
        Play.Start();
        // Bests of 3 and 2 are saved before the run, so a score of 4 must push both down one
        // place.
        PlayerPrefs.SetInt("HighScore", 3);
        PlayerPrefs.SetInt("SecondScore", 2);
        // After three hops the left key is the fourth move and steps off the links, which ends the
        // run at 4m.
        Play.Do("click StartBtn", "wait 0.1", "click UpButton", "wait 0.1", "click UpButton", "wait 0.1", "click UpButton", "wait 0.1", "key LeftArrow");
        Assert.True(GameOver);
        Assert.Equal("Death", Play.Get<tk2dSpriteAnimator>("Hero").clipName);
        // Once the hero is dead, a hop and the pause button do nothing: the count stays 4m, time
        // keeps running and no pause dialog opens.
        Play.Do("click UpButton", "click PauseButton");
        Assert.Equal("4m", Text("Num"));
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Play.Find("PauseDialog"));
        // No ending 0.25 s after death. By 2.25 s it is in place and the hero has shrunk to 0.4.
        Play.Do("wait 0.25");
        Assert.Null(Play.Find("Ending"));
        Play.Do("wait 2");
        Assert.Equal(0.4f, Play.Find("Hero").transform.localScale.x, 3);
        Assert.Equal(0, Play.Find("Ending").transform.position.y, 3);
        // Result and High show the new best, and the three rows read 4, 3, 2, matching the saved
        // keys.
        Assert.Equal(new[] { "4m", "4m", "4m", "3m", "2m" }, new[] { "Result", "High", "Num1", "Num2", "Num3" }.Select(Text));
        Assert.Equal(new[] { 4, 3, 2 }, new[] { "HighScore", "SecondScore", "ThirdScore" }.Select(key => PlayerPrefs.GetInt(key)));
        Assert.NotNull(Play.Find("NewRecord"));
        Assert.True(Play.Get<ParticleSystem>("NewRecordParticle").isPlaying);
        Play.Do("click BackTitleBtn", "wait 0.1");
        // The title reads the saved best back.
        Assert.Equal("best 4m", Text("HighScore"));
    }

    [Fact]
    public void BrokenTileEndsTheRunAndShowsTheReviveDialog()
    {
        Play.Start();
        // Standing still after the Help tap lets the crumble reach the hero within 1.5 s. The run
        // ends and the revive dialog comes first.
        Play.Do("click StartBtn", "wait 0.1", "tap Help", "wait 1.5");
        Assert.True(GameOver);
        Assert.NotNull(Play.Find("ReviveDialog"));
        // Without a revive the result screen follows with 0m, and no new record is flagged because
        // nothing was beaten.
        Play.Do("wait 1.5");
        Assert.Equal("0m", Text("Result"));
        Assert.Null(Play.Find("NewRecord"));
    }

    [Fact]
    public void PauseFreezesTimeUntilResumedOrLeft()
    {
        Play.Start();
        // Pause is pressed right after a hop starts, with no time passed.
        Play.Do("click StartBtn", "wait 0.1", "tap Help", "click UpButton", "click PauseButton");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Play.Find("PauseDialog"));
        var hero = Play.Find("Hero").transform;
        float y = hero.localPosition.y;
        var first = Stages()[0];
        // Had time run, two seconds would have crumbled the first tile and moved the hero. With
        // time scale 0 both stay as they were.
        Play.Do("wait 2");
        Assert.Equal(y, hero.localPosition.y);
        Assert.Equal("main_stage_3", first.GetComponent<tk2dSprite>().spriteName);
        Play.Do("click BackGameBtn", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Play.Find("PauseDialog"));
        // After resuming, 0.1 s of play puts the hero at y 1.868.
        Assert.Equal(1.868, hero.localPosition.y, 3);
        Play.Do("key Escape");
        Assert.Equal(0, Time.timeScale);
        Play.Do("click BackTitleBtn", "wait 0.1");
        Assert.Equal("Title", Application.loadedLevelName);
        // A run started after leaving from a paused game must set the time scale back to 1 and
        // rebuild the nine tiles.
        Play.Do("click StartBtn", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(GameOver);
        Assert.Equal(9, Stages().Count);
    }

    [Fact]
    public void ResultScreenRestartsAndSharesACapture()
    {
        Play.Start();
        // Dying at once with the left key and waiting 2 s reaches the result screen. Its share
        // button writes corridor.png in the data folder and prints the Android share call.
        Play.Do("click StartBtn", "wait 0.1", "key LeftArrow", "wait 2", "click ShareBtn", "wait 0.1");
        string capture = Play.Data + "/corridor.png";
        var image = ImageResult.FromMemory(File.ReadAllBytes(capture));
        Assert.Equal((640, 1136), (image.Width, image.Height));
        Assert.Contains($"android: ShareContent(#别停下来#用你的手指来逃脱死亡吧！, {capture})", Play.Output.ToString());
        var oldStage = Stages()[0];
        Play.Do("click ReStartGameBtn", "wait 0.5");
        // Restart destroys the old tiles, builds a new set of nine and resets the move count, so
        // one hop reads 1m again.
        Assert.True(oldStage == null);
        Assert.Equal(9, Stages().Count);
        Assert.Equal(0, Play.Get<CtController>("Control").iMoveNum);
        Play.Do("click UpButton");
        Assert.Equal("1m", Text("Num"));
    }

    [Fact]
    public void ReviveBringsTheHeroBackThreeTilesUp()
    {
        Play.Start();
        Play.Do("click StartBtn", "wait 0.1");
        var hero = Play.Get<HeroController>("Hero");
        float y = hero.transform.localPosition.y;
        // Tile 6 is three tiles above the start tile 3.
        var reviveStage = Stages()[6];
        Play.Do("tap Help", "wait 3");
        Assert.True(GameOver);
        int count = Stages().Count;
        Play.Do("send Hero ReviveHero");
        // Reviving undoes the death shrink and puts the hero 1.8 higher, three tiles up on tile 6.
        // It also adds three tiles, leaving tile 6 the lowest, with a fresh main_stage_3 sprite.
        Assert.False(GameOver);
        Assert.Equal(y + 1.8, hero.transform.localPosition.y, 3);
        Assert.Equal(1, hero.transform.localScale.x);
        Assert.Same(reviveStage, hero.gCurStage);
        Assert.Equal(count + 3, Stages().Count);
        Assert.Same(reviveStage, Stages().OrderBy(s => s.transform.localPosition.y).First());
        Assert.Equal("main_stage_3", reviveStage.GetComponent<tk2dSprite>().spriteName);
        // The second life pauses on the back key and its death gets a result screen of its own.
        Play.Do("key Escape");
        Assert.Equal(0, Time.timeScale);
        Play.Do("click BackGameBtn", "key LeftArrow", "wait 2");
        // A best of 1 is saved, so the second death got its own result screen.
        Assert.Equal(1, PlayerPrefs.GetInt("HighScore"));
    }
}
