/*
 * Checks random choices by repeating them many times and bounding the outcomes. A test fails only
 * when a case never appears or a share is far from its rate.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RandomChoiceTests
{
    [Fact]
    public void DecorationsPickEveryNameAndSixInTenAreRemoved()
    {
        Play.Start();
        // One Host.Step advances a frame so the start-up code of all 300 decorations runs.
        var others = Enumerable.Range(0, 300).Select(_ => (GameObject)Object.Instantiate(Resources.Load("Other"))).ToList();
        Host.Step();
        Assert.Equal(10, others.Select(other => other.GetComponent<tk2dSprite>().spriteName).Distinct().Count());
        // Six in ten of 300 is 180, and the range 120 to 240 leaves 60 either side for chance.
        Assert.InRange(others.Count(other => other == null), 120, 240);
    }

    [Fact]
    public void FirstNewTileGoesSidewaysAndTheSecondUpOrOn()
    {
        Play.Start();
        var directions = new List<(int first, int second)>();
        for (int i = 0; i < 60; i++)
        {
            // A new map each time: two tiles are inserted above its top tile, and the directions
            // of the first and second new links are recorded.
            var map = ((GameObject)Object.Instantiate(Resources.Load("Map"))).GetComponent<MapController>();
            var top = map.gTopStage.GetComponent<StageController>();
            map.InsertStages(2);
            int first = top.ChildStageIndex;
            directions.Add((first, top.gStages[first].GetComponent<StageController>().ChildStageIndex));
        }
        // 0 and 2 are sideways and 1 is up. The first new tile must go sideways, and the second
        // either up or on in the same direction.
        Assert.All(directions, d => Assert.True((d.first == 0 || d.first == 2) && (d.second == 1 || d.second == d.first)));
        // With 60 tries, any of these cases missing by chance is very unlikely.
        Assert.Contains(directions, d => d.first == 0);
        Assert.Contains(directions, d => d.first == 2);
        Assert.Contains(directions, d => d.second == 1);
        Assert.Contains(directions, d => d.second == d.first);
    }
}
