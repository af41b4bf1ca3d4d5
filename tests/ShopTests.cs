/*
 * Exercises tank slots, platforms and the shops through the GameTest helpers. Tests seed
 * PlayerPrefs, load with Load or LoadWithForts, then drag, tap and click on UI paths. They assert
 * on slot and platform contents, gold, stars, PlayerPrefs and Time.timeScale. Slot and Platform
 * report the fort name at an index or null, while SlotFort and PlatformFort return the objects to
 * drag. The trash and reset tests move forts between slots, platforms and the trash can, and the
 * league, piggy and shop tests cover progress bars and buying with gold, stars and ads.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void Trash_ConfirmRefundsATenthAndCancelPutsBack()
    {
        // Three level-1 forts start in slots 0 to 2 on the default 1000 gold.
        LoadWithForts(1, 1, 1);
        // Dropping a slot fort on the trash can opens a paused popup showing $100. Confirming
        // empties slot 0, clears plantform0 and pays back a tenth of that, taking 1000 to 1010
        // after two seconds.
        Drag(SlotFort(0), Find("Canvas/trashcan"));
        Assert.True(Shown("CanvasTop/TrashcanPop(Clone)"));
        Assert.Equal("$100", Text("CanvasTop/TrashcanPop(Clone)/pop/gold"));
        Assert.Equal(0, Time.timeScale);
        Click("CanvasTop/TrashcanPop(Clone)/pop/confirm");
        Wait(2);
        Assert.Null(Slot(0));
        Assert.Equal(0, PlayerPrefs.GetInt("plantform0"));
        Assert.Equal("1010", Gold);

        // Cancel must put the fort back at the local position it held before the drag and unpause
        // the game.
        var fort = SlotFort(1);
        var home = fort.transform.localPosition;
        Drag(fort, Find("Canvas/trashcan"));
        Click("CanvasTop/TrashcanPop(Clone)/pop/cancel");
        Wait(0.5f);
        Assert.Null(Find("CanvasTop/TrashcanPop(Clone)"));
        Assert.Equal("fort1(Clone)", Slot(1));
        Assert.Equal(home, fort.transform.localPosition);
        Assert.Equal(1, Time.timeScale);

        // A fort moved onto platform 1 and then cancelled from the trash keeps its world position
        // there, and its ShootBall stays switched on.
        Drag(SlotFort(2), Find("Canvas/plantform1"));
        var shooter = PlatformFort(1);
        var onPlatform = shooter.transform.position;
        Drag(shooter, Find("Canvas/trashcan"));
        Click("CanvasTop/TrashcanPop(Clone)/pop/cancel");
        Wait(0.5f);
        Assert.Equal(onPlatform, shooter.transform.position);
        Assert.True(shooter.GetComponentInChildren<ShootBall>().shootSwitch);
        NoErrors();
    }

    [Fact]
    public void Reset_TappingTheResetPartMovesAShootingTankToASlot()
    {
        // With plantform_shoot0 at 1 the load has a fort1 shooting on platform 1, beside fort2 in
        // slot 0 and fort1 in slot 3.
        PlayerPrefs.SetInt("plantform_shoot0", 1);
        LoadWithForts(2, 0, 0, 1);
        var fort = PlatformFort(1);
        // Tapping its reset part stops it shooting and frees platform 1. It moves into slot 1, the
        // lowest empty slot here, and saves plantform_shoot0 as 0 and plantform1 as 1.
        Tap("Canvas/plantform1/fort1(Clone)/reset");
        Assert.False(fort.GetComponent<TankMerge>().shooting);
        Assert.False(fort.GetComponentInChildren<ShootBall>().shootSwitch);
        Assert.False(Plantform.Instance.hasShoot[1]);
        Assert.Null(Platform(1));
        Assert.Equal("fort1(Clone)", Slot(1));
        Assert.Equal(0, PlayerPrefs.GetInt("plantform_shoot0"));
        Assert.Equal(1, PlayerPrefs.GetInt("plantform1"));
        // Buy puts the next fort1 into slot 2, and dragging the reset fort onto FortSpace3, which
        // holds slot 2, merges the pair into a fort2.
        Buy();
        Assert.Equal("fort1(Clone)", Slot(2));
        Drag(fort, Find("Canvas/FortSpace3"));
        Wait(0.5f);
        Assert.Equal("fort2(Clone)", Slot(2));

        // A fort sent to platform 2 still sits under its FortSpace4 object, so its reset part is
        // found there and returns it to slot 3.
        Drag(SlotFort(3), Find("Canvas/plantform2"));
        Tap("Canvas/FortSpace4/fort1(Clone)/reset");
        Assert.Equal("fort1(Clone)", Slot(3));
        Assert.Null(Platform(2));
        NoErrors();

        // With ten forts filling the slots, reset has nowhere to go, and the fort stays on
        // platform 1 and keeps shooting.
        PlayerPrefs.SetInt("plantform_shoot0", 1);
        LoadWithForts(1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
        Tap("Canvas/plantform1/fort1(Clone)/reset");
        Assert.Equal("fort1(Clone)", Platform(1));
        Assert.True(PlatformFort(1).GetComponent<TankMerge>().shooting);
    }

    [Fact]
    public void League_FullBarSuggestWarningUpAndDowngradeByAd()
    {
        Load();
        // The progress bar tops out at 300 and the piggy bar at 600.
        Assert.Equal(300, Find("Canvas/progress").GetComponent<Slider>().maxValue);
        Assert.Equal(600, Find("Canvas/piggy/piggySlider").GetComponent<Slider>().maxValue);
        // Pushing 600 fills the bar, shows nextLeague and sets GameReview to 1. The suggest popup
        // then pauses the game, shows 15 as the next power and keeps downgrade off in league 0.
        Progress.Instance.UpdateValue("600");
        Assert.True(Shown("Canvas/nextLeague"));
        Assert.Equal(1, PlayerPrefs.GetInt("GameReview"));
        Click("Canvas/nextLeague");
        Assert.False(On("CanvasTop/suggestPop/pop/downgrade"));
        Assert.Equal("15", Text("CanvasTop/suggestPop/pop/nextPower"));
        Assert.Equal(0, Time.timeScale);
        // The league only changes after the second confirmation: it stays 0 while upgradePop is
        // shown and is 1 three seconds after its sure button.
        Click("CanvasTop/suggestPop/pop/sure");
        Assert.True(Shown("CanvasTop/suggestPop/upgradePop"));
        Assert.Equal(0, PlayerPrefs.GetInt("league"));
        Click("CanvasTop/suggestPop/upgradePop/sure");
        Wait(3);
        Assert.Equal(1, PlayerPrefs.GetInt("league"));
        // League 1 reads bronze3 and league 0 bronze4, so the names count down as the index rises,
        // and the progress bar restarts at 0.
        Assert.Equal("bronze3", Text("Canvas/leagueName"));
        Assert.False(Shown("CanvasTop/suggestPop"));
        Assert.Equal(0, Find("Canvas/progress").GetComponent<Slider>().value);

        // From league 1 the downgrade button is usable and returns the league to 0 after three
        // seconds.
        Progress.Instance.UpdateValue("10000");
        Click("Canvas/nextLeague");
        Click("CanvasTop/suggestPop/pop/downgrade");
        Wait(3);
        Assert.Equal(0, PlayerPrefs.GetInt("league"));
        Assert.Equal("bronze4", Text("Canvas/leagueName"));
        NoErrors();
    }

    [Fact]
    public void PiggyBank_ClaimSpendsStarsAndPaysOut()
    {
        // With 500 piggy gold and 10 stars, the claim costs 3 stars (leaving 7) and sets PiggyGold
        // to "0". The 500 is added to the default 1000, showing 1500 after two seconds.
        PlayerPrefs.SetString("PiggyGold", "500");
        PlayerPrefs.SetInt("star", 10);
        Load();
        Assert.Equal("500$", Text("Canvas/piggy/piggyGold"));
        Click("Canvas/piggy/piggyBtn");
        Assert.Equal("3", Text("CanvasTop/piggyPop/scale/claim/price"));
        Click("CanvasTop/piggyPop/scale/claim");
        Assert.False(Shown("CanvasTop/piggyPop"));
        Assert.Equal(7, Stars);
        Assert.Equal("0", PlayerPrefs.GetString("PiggyGold"));
        Wait(2);
        Assert.Equal("1500", Gold);

        // With only 2 stars, below the 3-star price, the claim button is disabled, and back closes
        // the popup.
        PlayerPrefs.SetInt("star", 2);
        Click("Canvas/piggy/piggyBtn");
        Assert.False(On("CanvasTop/piggyPop/scale/claim"));
        Click("CanvasTop/piggyPop/scale/back");
        Assert.False(Shown("CanvasTop/piggyPop"));
        NoErrors();
    }

    [Fact]
    public void TankShop_BuyWithGoldStarsAndAd()
    {
        PlayerPrefs.SetInt("star", 10);
        Load();
        Click("Canvas/ShootShop/shopBtn");
        Assert.Equal(0, Time.timeScale);
        // The shop lists 50 tank entries: the first costs $100 in gold, the second has a star
        // button and the sixth is locked.
        var content = Find("Canvas/shop/fortView/content").transform;
        Assert.Equal(50, content.childCount);
        Assert.Equal("$100", Text("Canvas/shop/fortView/content/fort(Clone)/button/price"));
        Assert.True(content.GetChild(1).Find("StarBtn").gameObject.activeSelf);
        Assert.True(content.GetChild(5).Find("lockBtn").gameObject.activeSelf);
        // One gold purchase takes 100 from 1000, records buyTimes0 as 1 and raises the first
        // entry's price to $107.
        Click("Canvas/shop/fortView/content/fort(Clone)/button");
        Assert.Equal("900", Gold);
        Assert.Equal(1, PlayerPrefs.GetInt("buyTimes0"));
        Wait(0.1f);
        Assert.Equal("$107", content.GetChild(0).Find("button/price").GetComponent<Text>().text);
        // The [2] suffix picks the second entry named fort(Clone). Its star button takes 2 of 10
        // stars, and the fort2 it yields shows up in slot 1 after closing.
        Click("Canvas/shop/fortView/content/fort(Clone)[2]/StarBtn");
        Assert.Equal(8, Stars);
        Click("Canvas/shop/back");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Canvas/shop"));
        Wait(0.5f);
        Assert.Equal("fort1(Clone)", Slot(0));
        Assert.Equal("fort2(Clone)", Slot(1));

        // With maxFortLv 6, FreeBuy 1 and 5 stars, buying the third entry with stars leaves its
        // star button interactable but the fourth entry's not.
        PlayerPrefs.SetInt("maxFortLv", 6);
        PlayerPrefs.SetInt("FreeBuy", 1);
        PlayerPrefs.SetInt("star", 5);
        Click("Canvas/ShootShop/shopBtn");
        Click("Canvas/shop/fortView/content/fort(Clone)[3]/StarBtn");
        Assert.True(content.GetChild(2).Find("StarBtn").GetComponent<Button>().interactable);
        Assert.False(content.GetChild(3).Find("StarBtn").GetComponent<Button>().interactable);
        // The free ad purchase keeps 50 entries, hides the second entry's ad button and clears
        // FreeBuy. The forts land in purchase order: fort3 in slot 2, then fort2 in slot 3.
        Click("Canvas/shop/fortView/content/fort(Clone)[2]/AdBtn");
        Wait(0.1f);
        Assert.Equal(50, content.childCount);
        Assert.False(content.GetChild(1).Find("AdBtn").gameObject.activeSelf);
        Click("Canvas/shop/back");
        Wait(0.5f);
        Assert.Equal("fort3(Clone)", Slot(2));
        Assert.Equal("fort2(Clone)", Slot(3));
        Assert.Equal(0, PlayerPrefs.GetInt("FreeBuy"));
        NoErrors();
    }

    [Fact]
    public void UpgradeShop_DiscountLowersPricesAndStrengthRaisesAttack()
    {
        // On 100000 gold, down1 costs 80,000 and raises downLevel to 2. Then up1 costs 10000 and
        // raises upLevel to 2, unlocking up2 but not up3.
        PlayerPrefs.SetString("Gold", "100000");
        Load();
        Click("Canvas/ShootShop/shopBtn");
        Wait(0.1f);
        Click("Canvas/shop/otherTab");
        Assert.True(Shown("Canvas/shop/otherView"));
        Assert.False(Shown("Canvas/shop/fortView"));
        Assert.Equal("80,000", Text("Canvas/shop/otherView/down1/buy/price"));
        Assert.True(Shown("Canvas/shop/otherView/down2/lock"));
        Click("Canvas/shop/otherView/down1/buy");
        Assert.Equal("20000", Gold);
        Assert.Equal(2, PlayerPrefs.GetInt("downLevel"));
        Assert.True(Shown("Canvas/shop/otherView/down1/owned"));
        Click("Canvas/shop/otherView/up1/buy");
        Assert.Equal("10000", Gold);
        Assert.Equal(2, PlayerPrefs.GetInt("upLevel"));
        Assert.False(Shown("Canvas/shop/otherView/up2/lock"));
        Assert.True(Shown("Canvas/shop/otherView/up3/lock"));
        // Switching back to the fort tab still lists all 50 entries.
        Click("Canvas/shop/fortTab");
        Assert.Equal(50, Find("Canvas/shop/fortView/content").transform.childCount);
        Click("Canvas/shop/back");
        // The discount lowers the main buy price from $100 to $95, so one purchase leaves 9905 of
        // 10000, and upAddition at index upLevel - 1 reads 1.05.
        Assert.Equal("$95", Text("Canvas/ShootShop/buy/price"));
        Buy();
        Assert.Equal("9905", Gold);
        Assert.Equal(1.05f, ShopManager.Instance.upAddition[PlayerPrefs.GetInt("upLevel") - 1]);

        // With downLevel at 9 and a 19-digit gold string, buying down9 takes downLevel to 10 and
        // marks it owned, and buying up2 takes upLevel to 3.
        PlayerPrefs.SetInt("downLevel", 9);
        PlayerPrefs.SetString("Gold", "3000000000000000000");
        Load();
        Click("Canvas/ShootShop/shopBtn");
        Click("Canvas/shop/otherTab");
        Click("Canvas/shop/otherView/down9/buy");
        Assert.Equal(10, PlayerPrefs.GetInt("downLevel"));
        Assert.True(Shown("Canvas/shop/otherView/down9/owned"));
        Click("Canvas/shop/otherView/up2/buy");
        Assert.Equal(3, PlayerPrefs.GetInt("upLevel"));
        NoErrors();
    }
}
