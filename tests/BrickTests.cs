/*
 * Tests for brick behaviour in SampleScene. Each scenario spawns bricks at chosen heights with a
 * health string, fires balls straight up from chosen heights with a chosen attack, waits simulated
 * time, and then checks gold, progress, stars, piggy-bank gold and the alarm line's alpha. The
 * three static helpers build every scenario. Each test gets a fresh scene and cleared prefs from
 * GameTest and ends with NoErrors, so any engine error logged during the run fails it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BrickTests : GameTest
{
    /// <summary>
    /// Spawns a copy of a brick prefab at x = 0 and the given height and sets its health as a
    /// decimal string. The brick shows that value in the short form Conversion.StringUnitBrick
    /// produces, so 25000 shows as 25K.
    /// </summary>
    static GameObject Brick(GameObject prefab, float y, string health)
    {
        var brick = Object.Instantiate(prefab, new Vector3(0, y, 0), Quaternion.identity);
        brick.GetComponent<Brick>().healthInt = health;
        return brick;
    }

    /// <summary>
    /// Fires a copy of the first fort's ball prefab straight up at 10 units per second from x = 0.
    /// The ball is parented under BallParent so tests can count live balls there. The scene must be
    /// loaded first, since the prefab is read from Plantform.Instance.forts[0].
    /// </summary>
    static void Shoot(float y, float atk)
    {
        var ball = Plantform.Instance.forts[0].GetComponentInChildren<ShootBall>().ball;
        var go = Object.Instantiate(ball, new Vector3(0, y, 0), Quaternion.identity, GameObject.Find("BallParent").transform);
        go.GetComponent<BallAtk>().atk = atk;
        go.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 10);
    }

    /// <summary>
    /// Samples the alarm line's alpha once per 1/60 s step and returns the highest value seen, so a
    /// blinking alarm counts even if it is faded at the last sample. One second gives 60 samples,
    /// and a line that never lit returns 0.
    /// </summary>
    static float MaxAlpha(float seconds)
    {
        float max = 0;
        for (int i = 0; i < seconds * 60; i++)
        {
            Wait(1 / 60f);
            max = System.Math.Max(max, Find("Canvas/Alarm/line").GetComponent<Image>().color.a);
        }
        return max;
    }

    [Fact]
    public void Shooting_FortOnPlatformBreaksBricksForGoldAndProgress()
    {
        // Platform prefs are 0-based while PlatformFort is 1-based, so plantform_shoot3 places a
        // level-3 fort on the platform that PlatformFort(4) reads back below.
        PlayerPrefs.SetInt("plantform_shoot3", 3);
        LoadWithForts();
        // Thirty seconds of play lets that fort break generated bricks, so gold must rise above
        // the 1000 default and league progress must be saved.
        Wait(30);
        Assert.True(float.Parse(Gold) > 1000);
        Assert.True(PlayerPrefs.GetFloat("leagueProgress") > 0);
        Assert.StartsWith("$", Text("Canvas/gold"));

        var shooter = PlatformFort(4).GetComponentInChildren<ShootBall>();
        // With shootDouble on, every ball under BallParent half a second later must carry the
        // shooter's shootAtack.
        shooter.shootDouble = true;
        Wait(0.5f);
        foreach (Transform ball in GameObject.Find("BallParent").transform)
            Assert.Equal(shooter.shootAtack, ball.GetComponent<BallAtk>().atk);
        NoErrors();
    }

    [Fact]
    public void BrickPayout_DividedCoinsSmallRewardStarsAndUnits()
    {
        Load();
        var bricks = BrickGenerate.Instance;
        var big = Brick(bricks.brickSquare, 3, "25000");
        Wait(0.1f);
        Assert.Equal("25K", big.transform.Find("health").GetComponent<TextMesh>().text);
        Shoot(1, 20);
        Wait(0.5f);
        // One 20-attack hit leaves 24980, shown as 24K, so the label truncates rather than rounds.
        Assert.Equal("24K", big.transform.Find("health").GetComponent<TextMesh>().text);
        Object.Destroy(big);

        Brick(bricks.brickSquare, 3, "20");
        Shoot(1, 20);
        Wait(2.5f);
        // A 20-health brick dies to one 20-attack ball, taking gold from 1000 to 1040 and the
        // progress slider to 40.
        Assert.Equal("1040", Gold);
        Assert.Equal(40, Find("Canvas/progress").GetComponent<Slider>().value);

        Brick(bricks.brickSquare, 3, "2");
        Shoot(1, 20);
        Wait(2.5f);
        // A 2-health brick pays only 4 more, far less than the 40 paid for the 20-health brick.
        Assert.Equal("1044", Gold);

        Brick(bricks.brickBoss, 3, "5");
        Shoot(1, 20);
        Brick(bricks.brickStar, 6, "5");
        Shoot(4, 20);
        Wait(2.5f);
        // The boss and star bricks, each hit by its own ball, leave 2 stars and no Brick-tagged
        // object.
        Assert.Equal(2, Stars);
        Assert.Equal("2", Text("Canvas/star"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Brick"));
        NoErrors();
    }

    [Fact]
    public void BrickGenerate_RowsGrowWithLeagueAndAlarmFollowsTheLine()
    {
        // With league 2 saved, the scene loads with no bricks until GenerateNewBrick is called.
        // Every new brick must spawn above TopPos with health at least 3 * 4.84 - 1 (about 13.5),
        // which means 14 or more.
        PlayerPrefs.SetInt("league", 2);
        Load();
        Assert.Empty(GameObject.FindGameObjectsWithTag("Brick"));
        BrickGenerate.Instance.GenerateNewBrick();
        Wait(0.1f);
        var first = GameObject.FindGameObjectsWithTag("Brick");
        Assert.NotEmpty(first);
        foreach (var b in first)
        {
            Assert.True(b.transform.position.y > BrickGenerate.Instance.TopPos.position.y);
            Assert.True(int.Parse(b.GetComponent<Brick>().healthInt) >= 3 * 4.84f - 1);
        }
        float y = first[0].transform.position.y;
        Wait(4);
        Assert.True(GameObject.FindGameObjectsWithTag("Brick").Length > first.Length);
        // After 4 s more rows exist and the first brick has dropped between 1.1 and 1.3 units, yet
        // the alarm line stays at alpha 0.
        Assert.InRange(first[0].transform.position.y, y - 1.3f, y - 1.1f);
        Assert.Equal(0, MaxAlpha(1));

        var bricks = BrickGenerate.Instance;
        // A brick at height 1 lights the alarm above 0.5. The alarm stays lit after the ball from
        // -1 is fired, and it is dark only after the second brick at 4 is also shot.
        Brick(bricks.brickSquare, 1, "3");
        Assert.True(MaxAlpha(1) > 0.5f);
        Shoot(-1, 5);
        Wait(0.5f);
        Assert.True(MaxAlpha(1) > 0.5f);
        Brick(bricks.brickSquare, 4, "3");
        Shoot(2.5f, 5);
        Wait(0.5f);
        Assert.Equal(0, MaxAlpha(1.5f));
        NoErrors();
    }

    [Fact]
    public void BricksReachBottom_TriggerAndKeyAClearScreenIntoPiggyBank()
    {
        Load();
        var bricks = BrickGenerate.Instance;
        // The ball starts below the brick at 3, and the brick at 11 sits high above it.
        Brick(bricks.brickSquare, 3, "10");
        var high = Brick(bricks.brickSquare, 11, "10");
        Shoot(-8, 1);
        Wait(0.1f);
        // Key A prints a heavy haptic and removes every ball. Two seconds later the piggy bank
        // holds 20, and the brick at 11 still exists.
        string printed = Printed(() => Player.Commands.Key("A"));
        Assert.Contains("haptic: heavy", printed);
        Assert.Equal(0, GameObject.Find("BallParent").transform.childCount);
        Wait(2);
        Assert.Equal("20", PlayerPrefs.GetString("PiggyGold"));
        Assert.True(high);

        // A brick spawned at -0.3 adds another 20 within a second, shown as 40$, with the alarm
        // dark and one brick left.
        Brick(bricks.brickSquare, -0.3f, "10");
        Wait(1);
        Assert.Equal(0, MaxAlpha(1));
        Assert.Equal("40", PlayerPrefs.GetString("PiggyGold"));
        Assert.Equal("40$", Text("Canvas/piggy/piggyGold"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Brick"));
        NoErrors();
    }
}
