/*
 * Tests for buying forts into slots, merging and moving them, and placing them on shooting
 * platforms. Drag moves a fort onto a target object and waits half a second. The tests then check
 * Slot and Platform names and the saved prefs: plantformN holds the level in 0-based slot N (0
 * when empty), and plantform_shootN holds the level on platform N + 1. They also check that every
 * refused drop leaves the fort exactly where it started.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MergeTests : GameTest
{
    [Fact]
    public void Start_RestoresSavedFortsAndChineseLeagueName()
    {
        // These prefs restore a level-3 fort into slot index 2 and a shooting level-2 fort onto
        // platform 1. DeagGuide marks the last tutorial step done, so bricks exist right after
        // load.
        PlayerPrefs.SetInt("plantform2", 3);
        PlayerPrefs.SetInt("plantform_shoot0", 2);
        PlayerPrefs.SetInt("DeagGuide", 1);
        // LANG is switched to a Chinese locale only around Load and restored even if loading
        // throws. The label still reads the Chinese name afterwards, so it is set during load.
        var lang = Environment.GetEnvironmentVariable("LANG");
        Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
        try { Load(); } finally { Environment.SetEnvironmentVariable("LANG", lang); }
        Wait(1);
        Assert.Equal("青铜4", Text("Canvas/leagueName"));
        Assert.Equal("fort3(Clone)", Slot(2));
        Assert.Equal("fort2(Clone)", Platform(1));
        Assert.True(PlatformFort(1).GetComponentInChildren<ShootBall>().shootSwitch);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Brick"));
        NoErrors();
    }

    [Fact]
    public void BuyTank_PutsFortInFirstEmptySlotAndChargesShownPrice()
    {
        Load();
        // The first fort costs 100 (1000 to 900). The shown price then goes to 107 and 114, and
        // the second buy charges exactly the shown 107 (900 to 793).
        Buy();
        Assert.Equal("fort1(Clone)", Slot(0));
        Assert.Equal("900", Gold);
        Assert.Equal("$900", Text("Canvas/gold"));
        Assert.Equal("$107", Text("Canvas/ShootShop/buy/price"));
        Buy();
        Assert.Equal("fort1(Clone)", Slot(1));
        Assert.Equal("793", Gold);
        Assert.Equal("$114", Text("Canvas/ShootShop/buy/price"));
        NoErrors();
    }

    [Fact]
    public void BuyTank_TooLittleGoldGreysOutAndFullSlotsChargeNothing()
    {
        // The only empty slot is index 0, so one buy spends 100 and leaves 50. That is below the
        // next price of 107, so the button becomes non-interactable and a raw click reports this
        // instead of returning empty.
        PlayerPrefs.SetString("Gold", "150");
        LoadWithForts(0, 1, 1, 1, 1, 1, 1, 1, 1, 1);
        Buy();
        Assert.Equal("50", Gold);
        Assert.False(On("Canvas/ShootShop/buy"));
        Assert.Equal("Canvas/ShootShop/buy is not interactable\n", Player.Commands.Click("Canvas/ShootShop/buy"));

        // With every slot full and the button forced back on, buying charges nothing and shows
        // fullTip for under 1.5 s.
        PlayerPrefs.SetString("Gold", "1000");
        Find("Canvas/ShootShop/buy").GetComponent<Button>().interactable = true;
        Buy();
        Assert.Equal("1000", Gold);
        Assert.True(Shown("CanvasTop/fullTip"));
        Wait(1.5f);
        Assert.False(Shown("CanvasTop/fullTip"));
    }

    [Fact]
    public void Tutorial_BuyMergeDragStartsBricks()
    {
        // BuyGuide counts the first two buys, after which the merge finger replaces the buy
        // finger. Merging the two forts sets MergeGuide. Dragging onto platform 1 sets DeagGuide,
        // hides the guide, and only then do bricks appear.
        Load();
        Buy();
        Assert.Equal(1, PlayerPrefs.GetInt("BuyGuide"));
        Buy();
        Assert.Equal(2, PlayerPrefs.GetInt("BuyGuide"));
        Assert.True(Shown("Canvas/mergeFinger"));
        Assert.False(Shown("Canvas/buyFinger"));
        Drag(SlotFort(0), Find("Canvas/FortSpace2"));
        Wait(0.5f);
        Assert.Equal(1, PlayerPrefs.GetInt("MergeGuide"));
        Assert.True(Shown("Canvas/dragFinger"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Brick"));
        Drag(SlotFort(1), Find("Canvas/plantform1"));
        Assert.Equal(1, PlayerPrefs.GetInt("DeagGuide"));
        Assert.False(Shown("Canvas/guide"));
        Assert.False(Shown("Canvas/dragFinger"));
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Brick"));
        NoErrors();
    }

    [Fact]
    public void MergeAndMove_InSlots()
    {
        // Slots start as levels 1, 2, 1. FortSpace names are 1-based, so FortSpace4 is slot index
        // 3, and moving there updates both slot prefs.
        LoadWithForts(1, 2, 1);
        var moved = SlotFort(0);
        Drag(moved, Find("Canvas/FortSpace4"));
        Assert.Null(Slot(0));
        Assert.Equal("fort1(Clone)", Slot(3));
        Assert.Equal(1, PlayerPrefs.GetInt("plantform3"));
        Assert.Equal(0, PlayerPrefs.GetInt("plantform0"));

        Wait(0.3f);
        // A level-1 fort dropped on the level-2 fort swaps places with it instead of merging.
        Drag(moved, Find("Canvas/FortSpace2"));
        Assert.Equal("fort1(Clone)", Slot(1));
        Assert.Equal("fort2(Clone)", Slot(3));

        // The two level-1 forts merge into a level-2 fort in the target slot and empty the source
        // slot. The merge also raises maxFortLv to 2, prints the unlock and level events, and
        // shows MergePop for under a second.
        string printed = Printed(() => Drag(SlotFort(2), Find("Canvas/FortSpace2")));
        Wait(0.5f);
        Assert.Equal("fort2(Clone)", Slot(1));
        Assert.Null(Slot(2));
        Assert.Equal(2, PlayerPrefs.GetInt("maxFortLv"));
        Assert.Equal(2, PlayerPrefs.GetInt("plantform1"));
        Assert.Contains("FB: event UnlockFort level=2", printed);
        Assert.Contains("Update_Level,2", printed);
        Assert.True(Shown("CanvasTop/MergePop(Clone)"));
        Wait(1);
        Assert.False(Shown("CanvasTop/MergePop(Clone)"));

        var fort = SlotFort(1).transform;
        var home = fort.localPosition;
        fort.position += new Vector3(2, 2, 0);
        // ResetAllPostion puts a displaced fort back at its slot's local position.
        Plantform.Instance.ResetAllPostion();
        Assert.Equal(home, fort.localPosition);
        NoErrors();
    }

    [Fact]
    public void DropCases_RefusedDropsPutTheTankBack()
    {
        // Level-50 forts do not merge, and a drop on a non-slot object such as the league label
        // also sends the fort home.
        LoadWithForts(50, 50, 50);
        var fort = SlotFort(0);
        var home = fort.transform.localPosition;
        Drag(fort, Find("Canvas/FortSpace2"));
        Assert.Equal("fort50(Clone)", Slot(0));
        Assert.Equal("fort50(Clone)", Slot(1));
        Assert.Equal(home, fort.transform.localPosition);

        Wait(0.3f);
        Drag(fort, Find("Canvas/leagueName"));
        Assert.Equal("fort50(Clone)", Slot(0));
        Assert.Equal(home, fort.transform.localPosition);

        Drag(SlotFort(1), Find("Canvas/plantform1"));
        Drag(SlotFort(2), Find("Canvas/plantform2"));
        // Each platform fort is dropped on a target that must refuse it: the occupied slot 0, the
        // other occupied platform, or a target whose merge flag is set just before the drop. After
        // every drop the fort stays put, keeps shooting, and all the prefs checked are unchanged.
        foreach (var (shooter, target) in new[] { (1, "Canvas/FortSpace1"), (2, "Canvas/plantform1"), (1, "Canvas/plantform2"), (1, "Canvas/FortSpace2") })
        {
            if (target == "Canvas/plantform2") Plantform.Instance.hasMerge_Shoot[2] = true;
            if (target == "Canvas/FortSpace2") Plantform.Instance.hasMerge[1] = true;
            var tank = PlatformFort(shooter);
            var onPlatform = tank.transform.position;
            Drag(tank, Find(target));
            Assert.Equal(onPlatform, tank.transform.position);
            Assert.True(tank.GetComponentInChildren<ShootBall>().shootSwitch);
            Assert.Equal(50, PlayerPrefs.GetInt("plantform_shoot" + (shooter - 1)));
            Assert.Equal(50, PlayerPrefs.GetInt("plantform0"));
        }
        Wait(2);
        // The forts left on the platforms are still firing two seconds later.
        Assert.True(Find("BallParent").transform.childCount > 0);
        NoErrors();
    }

    [Fact]
    public void Platforms_SetMoveMergeSwapAndRestore()
    {
        // Slots start as levels 1, 1, 2, 4. A fort placed on platform 1 starts shooting and saves
        // plantform_shoot0. Dropping it back onto its own platform keeps it there.
        LoadWithForts(1, 1, 2, 4);
        Drag(SlotFort(0), Find("Canvas/plantform1"));
        Assert.Equal("fort1(Clone)", Platform(1));
        Assert.True(PlatformFort(1).GetComponent<TankMerge>().shooting);
        Assert.True(PlatformFort(1).GetComponentInChildren<ShootBall>().shootSwitch);
        Assert.Equal(1, PlayerPrefs.GetInt("plantform_shoot0"));
        Drag(PlatformFort(1), Find("Canvas/plantform1"));
        Assert.Equal("fort1(Clone)", Platform(1));
        Assert.True(Plantform.Instance.hasShoot[1]);
        Assert.Equal(1, PlayerPrefs.GetInt("plantform_shoot0"));

        // A platform fort moves to an empty platform and frees the old one.
        Drag(PlatformFort(1), Find("Canvas/plantform2"));
        Assert.Null(Platform(1));
        Assert.Equal("fort1(Clone)", Platform(2));

        // A level-1 fort from a slot merges with the level-1 fort on platform 2, leaving fort2
        // there and emptying the slot.
        Drag(SlotFort(1), Find("Canvas/plantform2"));
        Wait(0.5f);
        Assert.Equal("fort2(Clone)", Platform(2));
        Assert.Null(Slot(1));

        // Merges also work platform to platform: the two level-2 forts become fort3 on platform 2.
        Drag(SlotFort(2), Find("Canvas/plantform3"));
        Wait(0.3f);
        Drag(PlatformFort(3), Find("Canvas/plantform2"));
        Wait(0.5f);
        Assert.Equal("fort3(Clone)", Platform(2));
        Assert.Null(Platform(3));

        // Different levels swap instead of merging: fort4 goes up to the platform, and fort3
        // returns to slot index 3 with shooting off.
        Drag(SlotFort(3), Find("Canvas/plantform2"));
        Assert.Equal("fort4(Clone)", Platform(2));
        Assert.Equal("fort3(Clone)", Slot(3));
        Assert.False(SlotFort(3).GetComponent<TankMerge>().shooting);

        Wait(0.3f);
        // A platform fort moved to an empty slot stops shooting.
        Drag(PlatformFort(2), Find("Canvas/FortSpace5"));
        Assert.Equal("fort4(Clone)", Slot(4));
        Assert.Null(Platform(2));
        Assert.False(SlotFort(4).GetComponentInChildren<ShootBall>().shootSwitch);

        // Swaps also work from platform to slot, and a slot fort dropped on a non-target returns
        // to its slot.
        Drag(SlotFort(3), Find("Canvas/plantform1"));
        Drag(PlatformFort(1), Find("Canvas/FortSpace5"));
        var swapped = SlotFort(4);
        Assert.Equal("fort3(Clone)", swapped.name);
        Assert.Equal("fort4(Clone)", Platform(1));
        var inSlot = swapped.transform.position;
        Drag(swapped, Find("Canvas/leagueName"));
        Assert.Equal(inSlot, swapped.transform.position);

        // Reloading rebuilds this layout from prefs, and a restored platform fort still snaps back
        // from a refused drop.
        Load();
        Wait(1);
        Assert.Equal("fort3(Clone)", Slot(4));
        Assert.Equal("fort4(Clone)", Platform(1));
        var restored = PlatformFort(1);
        var onPlatform = restored.transform.position;
        Drag(restored, Find("Canvas/leagueName"));
        Assert.Equal(onPlatform, restored.transform.position);
        NoErrors();
    }
}
