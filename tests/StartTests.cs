/*
 * Checks a fresh game right after Load: the output printed while loading, the starting gold, stars
 * and league, the empty bars, the buy guide finger and the ad flag, then the Player.Commands error
 * replies and that no Brick-tagged objects exist five seconds in.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void Start_ShowsGoldStarsLeagueAndBuyGuide()
    {
        string printed = Printed(Load);
        Assert.Contains("TT: init", printed);
        Assert.Contains("FB: activate app", printed);
        Assert.Equal("$1,000", Text("Canvas/gold"));
        Assert.Equal("0", Text("Canvas/star"));
        Assert.Equal("bronze4", Text("Canvas/leagueName"));
        Assert.Equal(0, Find("Canvas/progress").GetComponent<UnityEngine.UI.Slider>().value);
        Assert.Equal(0, Find("Canvas/piggy/piggySlider").GetComponent<UnityEngine.UI.Slider>().value);
        Assert.True(Shown("Canvas/buyFinger"));
        Assert.True(TTADManager.Instance.couldShow);
        // Commands reply with a one-line message instead of acting when the target has no button
        // or input field.
        Assert.Equal("Canvas/gold is no button\n", Player.Commands.Run("click Canvas/gold"));
        Assert.Equal("Canvas/gold is no input field\n", Player.Commands.Run("type Canvas/gold 5"));
        Wait(5);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Brick"));
        NoErrors();
    }
}
