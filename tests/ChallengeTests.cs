/*
 * Tests for challenge mode. LevelMode/play opens a level list, and clicking a level instantiates
 * that level's prefab. Passing or failing brings up a pop whose buttons save progress, retry the
 * level, or return to the list. Passed levels are saved as challengeN = 1, and RemainChallenge
 * holds the retries shown as n/3.
 */
using UnityEngine;
using Xunit;

public class ChallengeTests : GameTest
{
    [Fact]
    public void Challenge_PassRecordsThePlayedLevelAndHomeReturns()
    {
        // Marking only level 50 as passed makes the counter read 1/50, so it counts passed levels
        // rather than showing the highest one.
        PlayerPrefs.SetInt("challenge50", 1);
        Load();
        Assert.Equal("1/50", Text("Canvas/LevelMode/passed"));
        Click("Canvas/LevelMode/play");
        Assert.Equal("1/50", Text("Canvas/levels/passed"));
        Assert.Equal("3/3", Text("Canvas/levels/retries"));
        Click("Canvas/levels/level2");
        Assert.Equal(2, Challenge.Instance.curLv);
        Assert.False(Shown("Canvas/levels"));
        // The level's bricks drop more than 0.15 units in the first 1.1 s, and about ten seconds
        // later the pass pop appears.
        float y = Find("challenge2(Clone)/bricks").transform.position.y;
        Wait(1.1f);
        Assert.True(Find("challenge2(Clone)/bricks").transform.position.y < y - 0.15f);
        Wait(10);
        Assert.True(Shown("Canvas/PassPop(Clone)"));
        Click("Canvas/PassPop(Clone)/yes");
        Wait(0.5f);
        // Accepting the pass pop grants 20 stars and marks only level 2, the level played, before
        // returning to the list with the level removed.
        Assert.Equal(20, Stars);
        Assert.Equal(1, PlayerPrefs.GetInt("challenge2"));
        Assert.Equal(0, PlayerPrefs.GetInt("challenge1"));
        Assert.True(Shown("Canvas/levels"));
        Assert.Equal("2/50", Text("Canvas/levels/passed"));
        Assert.Null(Find("challenge2(Clone)"));

        Click("Canvas/levels/home");
        Assert.NotNull(Find("Canvas/ShootShop/buy"));
        NoErrors();
    }

    [Fact]
    public void Challenge_FailRetryFreeFirstThenByAdAndBackToList()
    {
        Load();
        Click("Canvas/LevelMode/play");
        Click("Canvas/levels/level50");
        // Level 50 is lost after 35 s. This first fail pop offers a free retry with no ad button,
        // and that retry keeps the level and clears gameover.
        Wait(35);
        Assert.True(Challenge.Instance.gameover);
        Assert.True(Shown("Canvas/FailPop(Clone)"));
        Assert.Null(Find("Canvas/FailPop(Clone)/ad"));
        Click("Canvas/FailPop(Clone)/yes");
        Wait(0.5f);
        Assert.Null(Find("Canvas/FailPop(Clone)"));
        Assert.NotNull(Find("challenge50(Clone)"));
        Assert.False(Challenge.Instance.gameover);

        // Once challenge50 is set, the next fail pop has an ad button instead of yes. The ad retry
        // reloads the level, and choosing no returns to the list.
        PlayerPrefs.SetInt("challenge50", 1);
        Wait(35);
        Assert.Null(Find("Canvas/FailPop(Clone)/yes"));
        Click("Canvas/FailPop(Clone)/ad");
        Wait(0.6f);
        Assert.NotNull(Find("challenge50(Clone)"));
        Wait(35);
        Click("Canvas/FailPop(Clone)/no");
        Wait(0.5f);
        Assert.True(Shown("Canvas/levels"));
        Assert.Null(Find("challenge50(Clone)"));

        // Retry on the list spends one of three retries, shown as 2/3 and saved as 2.
        Click("Canvas/levels/retry");
        Assert.Equal("2/3", Text("Canvas/levels/retries"));
        Assert.Equal(2, PlayerPrefs.GetInt("RemainChallenge"));

        Click("Canvas/levels/level1");
        // giveUp and restart both return to the list and destroy the level. A destroyed Unity
        // object tests false, which the final assertion relies on.
        Click("Canvas/giveUp");
        Wait(0.1f);
        Assert.True(Shown("Canvas/levels"));
        Assert.Null(Find("challenge1(Clone)"));
        Click("Canvas/levels/level1");
        var level = Challenge.Instance.challengeScene;
        Click("Canvas/restart");
        Wait(0.1f);
        Assert.True(Shown("Canvas/levels"));
        Assert.False(level);
        NoErrors();
    }
}
