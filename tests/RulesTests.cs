/*
 * Rule tests without a full scene, except for the pool test: path finding over a hand-built
 * NavPoint graph, pool reuse and growth, and per-regime storage of progress and car upgrades.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
    /// <summary>
    /// Makes one NavPoint per name, spaced 10 units apart along x, each starting with an empty link
    /// array.
    /// </summary>
    static NavPoint[] Points(params string[] names)
    {
        return names.Select((name, i) =>
        {
            var go = new GameObject(name);
            go.transform.position = new Vector3(10 * i, 0, 0);
            NavPoint point = go.AddComponent<NavPoint>();
            point.navLinks = new NavPoint[0];
            return point;
        }).ToArray();
    }

    /// <summary>
    /// Links are added in both directions, so every edge can be searched either way.
    /// </summary>
    static void Link(NavPoint a, NavPoint b)
    {
        a.navLinks = a.navLinks.Append(b).ToArray();
        b.navLinks = b.navLinks.Append(a).ToArray();
    }

    [Fact]
    public void PathFounderGivesNullWithoutARouteEvenAfterAnEarlierSearch()
    {
        NavPoint[] p = Points("A", "B", "C", "D", "E");
        Link(p[0], p[1]);
        Link(p[2], p[3]);
        // A also links to E, which is left out of the array passed to `RefreshGraph`, and to a
        // null entry.
        p[0].navLinks = p[0].navLinks.Append(p[4]).Append(null).ToArray();
        var founder = new PathFounder();
        founder.RefreshGraph(p.Take(4).ToArray());
        List<NavPoint> path;
        // This first search, inside the C–D component, checks that a later search from A to D
        // still gives null. A and B have no link to C or D.
        founder.FoundPath(p[2], p[3], out path);
        founder.FoundPath(p[0], p[3], out path);
        Assert.Null(path);
        founder.FoundPath(p[0], p[4], out path);
        Assert.Null(path);
        // A search from a point to itself gives a one-element path; B to A gives [B, A], start
        // first.
        founder.FoundPath(p[0], p[0], out path);
        Assert.Equal(new[] { p[0] }, path);
        founder.FoundPath(p[1], p[0], out path);
        Assert.Equal(new[] { p[1], p[0] }, path);
    }

    [Fact]
    public void PoolReusesReturnedObjectsAndGrows()
    {
        GameManager game = Play(GameRegime.Story, 1);
        // `Pop` hands out an active object and `Return` deactivates it. The next `Pop` gives back
        // that same object, while a further `Pop` makes a new one under the same parent.
        GameObject first = game.pull.Pop("Popup");
        Assert.True(first.activeSelf);
        game.pull.Return(first);
        Assert.False(first.activeSelf);
        Assert.Same(first, game.pull.Pop("Popup"));
        GameObject second = game.pull.Pop("Popup");
        Assert.NotSame(first, second);
        Assert.Same(first.transform.parent, second.transform.parent);
    }

    [Fact]
    public void HighestLevelAndUpgradesBelongToTheRegime()
    {
        // Setting the career value first makes the expected 1 below independent of earlier tests.
        PlayerData.highestLevelCareer = 1;
        PlayerData.GameRegime = GameRegime.Story;
        PlayerData.HighestLevel = 5;
        var car = new PlayerCar(CarType.Tachka3, 100);
        car.EngineUpgrade = 4;
        Assert.Equal(new[] { 5, 1 }, new[] { PlayerData.highestLevelStory, PlayerData.highestLevelCareer });
        Assert.Equal(new[] { 4, 1 }, new[] { car.engineUpgradeStory, car.engineUpgradeCareer });

        // In the TaskAcceptScreen regime, the properties read and write the career fields, so the
        // story values written earlier stay at 5 and 4. `EngineUpgrade` reads the career engine
        // value, which is expected to be 1.
        PlayerData.GameRegime = GameRegime.TaskAcceptScreen;
        PlayerData.HighestLevel = 3;
        car.BrakeUpgrade = 2;
        car.SteerUpgrade = 3;
        Assert.Equal(new[] { 5, 3 }, new[] { PlayerData.highestLevelStory, PlayerData.HighestLevel });
        Assert.Equal(new[] { 1, 2, 1, 3, 1 }, new[] { car.EngineUpgrade, car.brakeUpgradeCareer, car.brakeUpgradeStory, car.steerUpgradeCareer, car.steerUpgradeStory });
    }
}
