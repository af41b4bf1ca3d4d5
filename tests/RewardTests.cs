/*
 * Drives the reward features through the GameTest helpers. Each test seeds PlayerPrefs, calls
 * Load, then clicks, taps and waits in game time. It then asserts on PlayerPrefs, the star and
 * gold totals, and which UI paths are shown or interactive. The check-in tests steer the day logic
 * through DayOfYear, NewDay and CheckInDay, and the turntable and star-gift tests count ad and
 * star spends. The store test sets StoreStandIn.Paid between two purchase attempts, and every test
 * ends with NoErrors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class RewardTests : GameTest
{
    [Fact]
    public void CheckIn_NewDayFromTimeServerClaimAndTomorrow()
    {
        // Storing today's day of year marks today as already seen, so after the load and
        // four-second wait NewDay stays 0 and the check-in tip stays hidden.
        PlayerPrefs.SetInt("DayOfYear", System.DateTime.Now.DayOfYear);
        Load();
        Wait(4);
        Assert.Equal(0, PlayerPrefs.GetInt("NewDay"));
        Assert.False(Shown("Canvas/CheckIn/tip"));

        // Last year's December 31 is a later day of the year than today.
        PlayerPrefs.SetInt("DayOfYear", 366);
        Load();
        Wait(4);
        // After that load NewDay is 1 and the tip appears, because the stored day no longer
        // matches today.
        Assert.Equal(1, PlayerPrefs.GetInt("NewDay"));
        Assert.True(Shown("Canvas/CheckIn/tip"));
        Click("Canvas/CheckIn/open");
        Assert.True(Shown("CanvasTop/checkInPop/content/claim"));
        // Claiming day one from the starting 0 stars pays 10 and sets CheckInDay to 1. It also
        // swaps the claim button for the day1 mark and the tomorrow label and clears the tip.
        Click("CanvasTop/checkInPop/content/claim");
        Assert.Equal(10, Stars);
        Assert.Equal(1, PlayerPrefs.GetInt("CheckInDay"));
        Assert.True(Shown("CanvasTop/checkInPop/content/day1"));
        Assert.True(Shown("CanvasTop/checkInPop/content/tomorrow"));
        Assert.False(Shown("CanvasTop/checkInPop/content/claim"));
        Assert.False(Shown("Canvas/CheckIn/tip"));
        NoErrors();
    }

    [Fact]
    public void CheckIn_SevenDayCycleAndAdClaim()
    {
        // With NewDay forced to 1 and CheckInDay at 6, the next claim is day seven, and from 0
        // stars it pays 66 and leaves CheckInDay at 7.
        PlayerPrefs.SetInt("DayOfYear", System.DateTime.Now.DayOfYear);
        PlayerPrefs.SetInt("NewDay", 1);
        PlayerPrefs.SetInt("CheckInDay", 6);
        Load();
        Click("Canvas/CheckIn/open");
        Click("CanvasTop/checkInPop/content/claim");
        Assert.Equal(66, Stars);
        Assert.Equal(7, PlayerPrefs.GetInt("CheckInDay"));

        // A new day after day seven restarts the cycle: just opening the popup resets CheckInDay
        // to 0 before anything is claimed.
        PlayerPrefs.SetInt("NewDay", 1);
        Load();
        Click("Canvas/CheckIn/open");
        Assert.Equal(0, PlayerPrefs.GetInt("CheckInDay"));
        // The ad claim pays after a short wait, adding day one's 10 again (66 to 76) and returning
        // CheckInDay to 1.
        Click("CanvasTop/checkInPop/content/ad");
        Wait(0.1f);
        Assert.Equal(76, Stars);
        Assert.Equal(1, PlayerPrefs.GetInt("CheckInDay"));
        NoErrors();
    }

    [Fact]
    public void TurnTable_SpinsPayWhatTheirBoundShows()
    {
        // 100 stars cover the seven star spins at 5 each, so no spin is refused for lack of stars.
        PlayerPrefs.SetInt("star", 100);
        PlayerPrefs.SetInt("DeagGuide", 1);
        Load();
        Click("Canvas/TurnTable/open");
        Assert.Equal("(3/3)", Text("CanvasTop/turntablePop/turntable/free"));
        var seen = new System.Collections.Generic.HashSet<int>();
        for (int spin = 0; spin < 10; spin++)
        {
            int stars = Stars;
            string gold = Gold;
            // The first three spins use the free ad button and cost nothing; the other seven cost
            // 5 stars each.
            bool ad = spin < 3;
            Click(ad ? "CanvasTop/turntablePop/turntable/ad" : "CanvasTop/turntablePop/turntable/star");
            Wait(0.1f);
            // The back button is off while the wheel turns and back on by about 3.2 seconds, so
            // the popup cannot be closed mid-spin.
            Assert.False(On("CanvasTop/turntablePop/turntable/back"));
            Wait(3.1f);
            Assert.True(On("CanvasTop/turntablePop/turntable/back"));
            // Exactly one of the six bound markers must be lit after a spin, and its index selects
            // which reward check runs below.
            var shown = Enumerable.Range(0, 6).Where(i => Shown("CanvasTop/turntablePop/turntable/bound" + i)).ToList();
            Assert.Single(shown);
            seen.Add(shown[0]);
            // After the third ad spin the counter reads (0/3), FreeTurnTable is 0 and the ad
            // button is disabled.
            if (spin == 2)
            {
                Assert.Equal(0, PlayerPrefs.GetInt("FreeTurnTable"));
                Assert.Equal("(0/3)", Text("CanvasTop/turntablePop/turntable/free"));
                Assert.False(On("CanvasTop/turntablePop/turntable/ad"));
            }
            // Example: an ad spin landing on bound0 from 100 stars must leave 120, while a star
            // spin from 100 must leave 100 - 5 + 20 = 115.
            int cost = ad ? 0 : 5;
            // Bound 1 must raise PackageManager.saveNumber, bound 2 sets addtion to 5 and shows
            // 5XAmia, and bound 4 sets speedUp with a running moneyTimeInt. Bounds 3 and 5 fall to
            // the default case, where gold must rise within two seconds.
            switch (shown[0])
            {
                case 0: Assert.Equal(stars - cost + 20, Stars); break;
                case 1: Assert.True(PackageManager.Instance.saveNumber > 0); break;
                case 2: Assert.Equal(5, FlyDiamond.Instance.addtion); Assert.True(Shown("CanvasTop/5XAmia")); break;
                case 4: Assert.True(ShootShop.Instance.speedUp); Assert.True(Timer.Instance.moneyTimeInt > 0); break;
                default: Wait(2); Assert.True(float.Parse(Gold) > float.Parse(gold)); break;
            }
        }
        // Ten spins must land on at least three different bounds, and the ad button stays off once
        // the free spins are spent.
        Assert.True(seen.Count >= 3);
        Assert.False(On("CanvasTop/turntablePop/turntable/ad"));
        Click("CanvasTop/turntablePop/turntable/back");
        Wait(0.5f);
        Assert.False(Shown("CanvasTop/turntablePop"));

        // Starting the addition buff directly with fiveAnima active shows brick5X within 2.5
        // seconds and hides it after another 60.
        FlyDiamond.Instance.StartAddtionBuff();
        ObjectManager.Instance.fiveAnima.SetActive(true);
        Wait(2.5f);
        Assert.True(Shown("Canvas/brick5X"));
        Wait(60);
        Assert.False(Shown("Canvas/brick5X"));
        NoErrors();
    }

    [Fact]
    public void StarGift_AdsCountUpAndPayInThreeSteps()
    {
        Load();
        Wait(0.2f);
        // The first step offers +10 for two ads.
        Assert.Equal("+10", Text("Canvas/StarGift/reward"));
        Assert.Equal("0/2", Text("Canvas/StarGift/count"));
        // Showing a video ad elsewhere and restarting CheckButton disables the gift's ad button,
        // which comes back on within 1.5 seconds.
        YomobGame.Instance.ShowAd(YomobGame.VIDEO);
        Find("Canvas/StarGift").GetComponent<StarGift>().StartCoroutine("CheckButton");
        Assert.False(On("Canvas/StarGift/ad"));
        Wait(1.5f);
        Assert.True(On("Canvas/StarGift/ad"));
        // Each click waits 1.1 seconds so the button is on again before the next one.
        void Ad() { Click("Canvas/StarGift/ad"); Wait(1.1f); }
        Ad();
        Assert.Equal("1/2", Text("Canvas/StarGift/count"));
        // The second ad pays the first step's 10 stars and moves on to step two, three ads for
        // +15.
        Ad();
        Assert.Equal(10, Stars);
        Assert.Equal("0/3", Text("Canvas/StarGift/count"));
        Assert.Equal("+15", Text("Canvas/StarGift/reward"));
        // Three more ads bring stars to 25. The last step takes five ads and pays the remaining
        // 25, totalling 50, after which the count reads RECEIVED and the button stays off.
        for (int i = 0; i < 3; i++) Ad();
        Assert.Equal(25, Stars);
        Assert.Equal("0/5", Text("Canvas/StarGift/count"));
        for (int i = 0; i < 5; i++) Ad();
        Assert.Equal(50, Stars);
        Assert.Equal("RECEIVED", Text("Canvas/StarGift/count"));
        Assert.False(On("Canvas/StarGift/ad"));
        NoErrors();
    }

    [Fact]
    public void RewardAds_PayOnceAndNotAgainOnALaterAd()
    {
        Load();
        // Two clicks with no wait between them count as one ad, so the count reads 1/2 rather than
        // 2/2.
        Click("Canvas/StarGift/ad");
        Click("Canvas/StarGift/ad");
        Wait(0.2f);
        Assert.Equal("1/2", Text("Canvas/StarGift/count"));
        // A later reward from AutoShowReward must not add to the star gift count again, and
        // adViewNumber records a single view.
        TTADManager.Instance.AutoShowReward();
        Wait(0.2f);
        Assert.Equal("1/2", Text("Canvas/StarGift/count"));
        Assert.Equal(1, PlayerPrefs.GetInt("adViewNumber"));
        NoErrors();
    }

    [Fact]
    public void StarShop_UnpaidChangesNothingPaidPaysStarsAndHidesBought()
    {
        PlayerPrefs.SetInt("star", 5);
        Load();
        Click("Canvas/StarShopBtn/open");
        Wait(0.5f);
        Assert.Equal("5", Text("CanvasTop/starShop/star"));
        // Opening the star shop pauses the game with timeScale 0, and closing it restores 1.
        Assert.Equal(0, Time.timeScale);
        // With Paid not yet set, the purchase prints "not paid" and the 5 stars stay untouched.
        string printed = Printed(() => Click("CanvasTop/starShop/star_0.99"));
        Assert.Contains("not paid", printed);
        Assert.Equal(5, Stars);
        Click("CanvasTop/starShop/back");
        Wait(0.5f);
        Assert.Equal(1, Time.timeScale);

        Click("Canvas/StarShopBtn/open");
        Wait(0.5f);
        // Once Paid is true, the 0.99 pack adds 30 stars (5 to 35) and timeScale returns to 1
        // within half a second.
        StoreStandIn.Paid = true;
        Click("CanvasTop/starShop/star_0.99");
        Assert.Equal(35, Stars);
        Wait(0.5f);
        Assert.Equal(1, Time.timeScale);
        // Buying remove_ad sets NoAds to 1 and hides that entry.
        Click("CanvasTop/starShop/remove_ad");
        Wait(0.2f);
        Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
        Assert.False(Shown("CanvasTop/starShop/remove_ad"));
        // The 8.99 bundle adds 480 stars (35 to 515). On reopening it is gone: Tree prints nothing
        // for it, a click reports it is not shown, and stars stay at 515.
        Click("CanvasTop/starShop/bundle_8.99");
        Assert.Equal(515, Stars);
        Click("Canvas/StarShopBtn/open");
        Assert.Equal("", Player.Commands.Tree("CanvasTop/starShop/bundle_8.99"));
        Assert.Equal("CanvasTop/starShop/bundle_8.99 is not shown\n", Player.Commands.Click("CanvasTop/starShop/bundle_8.99"));
        Assert.Equal(515, Stars);

        // The getStars button in the tank shop closes that shop and opens the star shop, which
        // shows the current 515.
        Click("Canvas/ShootShop/shopBtn");
        Click("Canvas/shop/getStars");
        Wait(0.5f);
        Assert.False(Shown("Canvas/shop"));
        Assert.Equal("515", Text("CanvasTop/starShop/star"));
        NoErrors();
    }

    [Fact]
    public void Packages_DropEveryTwentySecondsAndOpenIntoATank()
    {
        // Nine level-1 forts fill slots 0 to 8 and leave slot 9 free for a package.
        PlayerPrefs.SetInt("maxFortLv", 8);
        LoadWithForts(1, 1, 1, 1, 1, 1, 1, 1, 1);
        // No package exists at 18.5 seconds. By 20.5 one holds slot 9, saved as plantform9 = 3,
        // and tapping it turns it into a fort3.
        Wait(18.5f);
        Assert.Null(Find("Canvas/fortPackage(Clone)"));
        Wait(2);
        Assert.True(Plantform.Instance.hasFort[9]);
        Assert.Equal(3, PlayerPrefs.GetInt("plantform9"));
        Tap("Canvas/fortPackage(Clone)");
        Wait(0.5f);
        Assert.Equal("fort3(Clone)", Slot(9));
        Assert.Null(Find("Canvas/fortPackage(Clone)"));
        // With slot 9 now filled, no further package appears in the next 20 seconds.
        Wait(20);
        Assert.Null(Find("Canvas/fortPackage(Clone)"));
        NoErrors();
    }
}
