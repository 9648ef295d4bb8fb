/*
 * Menu tasks are run through scripted clicks, typing and touches, and then checked in the saved
 * PlayerDefinition and the notices. The tasks are creating and customising a profile, buying
 * upgrades, changing the special, handling equipment, settings, shop purchases, sharing and the
 * leaderboard.
 */
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class MenuJobsTests
{
    /// <summary>A player with a profile, on the tournament hub.</summary>
    private static Play Hub(System.Action<PlayerDefinition> saved = null)
    {
        // Giving a nick skips profile creation, so the first click lands on the tournament hub.
        return new Play(p => { p.nick = "Rocky"; if (saved != null) saved(p); }).Do("click ONLINE Tournament");
    }

    private static GuiControl Control(string text)
    {
        // Compares text after Trim, and First throws if no control matches.
        return Engine.Screen.First(c => c.Text.Trim() == text);
    }

    [Fact]
    public void ANewPlayerCreatesAProfileAndLandsOnTheHub()
    {
        // Choosing Armor saves special skill 1.
        new Play().Do("click ONLINE Tournament", "type Rocky", "click Armor", "click Continue");
        Assert.True(Play.Shows("League"));
        Assert.Equal("Rocky", Play.Saved.nick);
        Assert.Equal(1, Play.Saved.specialSkillId);
    }

    [Fact]
    public void CustomizeRenamesAndTakesTheFillColourFromATouch()
    {
        // Below level 5 the outline area is locked and shows its notice. The touch lands on the
        // fill colour field instead.
        Play play = Hub().Do("click Customize", "type Rocky2", "touch 200 330", "release");
        Assert.True(Play.Shows("You need to reach level 5 to unlock outline color"));
        play.Do("click i_back");
        Assert.Equal("Rocky2", Play.Saved.nick);
        // The touch at 200, 330 is saved as field position 70, 41, with a red component of 1.
        Assert.Equal(new Vector2(70, 41), Play.Saved.fillClrPos);
        Assert.Equal(1f, Play.Saved.fillClr.r);
    }

    [Fact]
    public void TheOutlineFieldOpensAtLevelFive()
    {
        // At level 5 the touch at 200, 130 picks an outline colour, saved at 70, 46.
        Hub(p => p.lvl = 5).Do("click Customize", "touch 200 130", "release", "click i_back");
        Assert.False(Play.Shows("You need to reach level 5 to unlock outline color"));
        Assert.Equal(new Vector2(70, 46), Play.Saved.outlineClrPos);
    }

    [Fact]
    public void AnUpgradeIsReportedCostsTheTriangularPriceAndIsDisabledWithoutTheCoins()
    {
        // Upgrade prices follow 10 × n(n+1)/2: 10, then 30, then 60. Starting with 45 coins, the
        // first upgrade leaves 35.
        Play play = Hub(p => p.money = 45).Do("click Skills", "click #3");
        Assert.Equal(1, Play.Saved.hitLvl);
        Assert.Equal(35, Play.Saved.money);
        Assert.True(Control("UPGRADE (30)").Enabled);
        // The customer record reports the money from before the purchase (45). The upgrade event
        // names the skill "offense" at level 1.
        Assert.Contains(Engine.Notices, n => n.StartsWith("analytics crm/customers {\"ids\"") && n.Contains("\"registered\":\"Rocky\"") && n.Contains("\"money\":45,"));
        Assert.Contains(Engine.Notices, n => n.StartsWith("analytics crm/events") && n.Contains("\"type\":\"skill_upgrade\",\"properties\":{\"skill\":\"offense\",\"level\":1}"));

        // The first of these clicks pays 30 and leaves 5 coins. The second cannot afford 60, so
        // the level stays at 2 and the button is disabled.
        play.Do("click #3", "click #3");
        Assert.Equal(2, Play.Saved.hitLvl);
        Assert.Equal(5, Play.Saved.money);
        Assert.False(Control("UPGRADE (60)").Enabled);
    }

    [Fact]
    public void ANewSpecialAbilityRestartsItsLevel()
    {
        // Switching from special 0 to Invisibility (2) resets the special's level from 3 to 0.
        Hub(p => { p.specialSkillId = 0; p.specialLvl = 3; }).Do("click Skills", "click Change special", "click Invisibility", "click i_back");
        Assert.Equal(2, Play.Saved.specialSkillId);
        Assert.Equal(0, Play.Saved.specialLvl);
        Assert.True(Play.Shows("League"));
    }

    [Fact]
    public void EquipmentIsBoughtWithCoinsOrGoldWornAndTakenOff()
    {
        // Item #4 costs 10 coins. It is saved as worn and added to the owned list.
        Play play = Hub(p => { p.money = 100; p.gold = 3; }).Do("click accessories", "click #4");
        Assert.Equal(90, Play.Saved.money);
        Assert.Equal(1010, Play.Saved.hatEqupId);
        Assert.Contains(1010, Play.Saved.equimentsIds);

        // Item #7 costs 2 gold (3 down to 1). After that, no button priced in gold stays enabled.
        play.Do("click #7");
        Assert.Equal(1, Play.Saved.gold);
        Assert.Equal(1011, Play.Saved.hatEqupId);
        Assert.DoesNotContain(Engine.Screen, c => c.Texture == "Icons/i_coins_gold" && c.Kind == "button" && c.Enabled);

        // Unwear sets the hat to 0, and Wear puts item 1010 back on.
        play.Do("click Unwear");
        Assert.Equal(0, Play.Saved.hatEqupId);
        play.Do("click Wear");
        Assert.Equal(1010, Play.Saved.hatEqupId);
    }

    [Fact]
    public void ItemsCanBeTriedOnAfterComingBackFromTheShop()
    {
        // Going to the shop and back must not break trying on an item; the last notice must be the
        // equipment_tried event.
        Hub().Do("click accessories", "click i_plus", "click i_back", "click #3");
        Assert.False(Play.Noticed("error"));
        Assert.True(Play.Noticed("analytics crm/events") && Engine.Notices.Last().Contains("equipment_tried"));
    }

    [Fact]
    public void SettingsAreSavedByTheBackIconAndReadBySoundsAndVibration()
    {
        // Toggles #0 and #4 are expected to turn sound and vibration off and leave music on. Only
        // the back icon saves them.
        new Play().Do("click i_settings", "click #0", "click #4", "click i_back");
        Assert.False(Play.Saved.sound);
        Assert.True(Play.Saved.music);
        Assert.False(Play.Saved.vibrate);

        // With vibration off, Vibrate produces no notice.
        MultiplatformVibrationManager.Vibrate(200);
        Assert.False(Play.Noticed("vibrate"));
        Engine.LoadScene("Menu");
        Engine.Frames(1);
        // After reloading the menu, the gameplay sounds read the saved setting and play at
        // intensity 0.
        Assert.Equal(0, GameObject.Find("SoundsGameplay").GetComponent<SoundsScript>().intensity);
    }

    [Fact]
    public void TheShopAsksTheMarketWhichAnswersUnpaidUntilItReportsAPurchase()
    {
        // Asking to buy changes nothing until the market reports the purchase, so gold stays at
        // the starting 2 and PRO stays off.
        Hub().Do("click PRO", "click BUY (0.60)", "click Upgrade to PRO (2.49)");
        Assert.True(Play.Noticed("purchase asked: gold_pack_1"));
        Assert.Contains(Engine.Notices, n => n.Contains("virtual_item_clicked") && n.Contains("pro"));
        Assert.Equal(2, Play.Saved.gold);
        Assert.False(Play.Saved.hasPro);

        // The currency pack at index 1 adds 40 gold (2 to 42), and good 0 turns PRO on.
        StoreEvents.OnMarketPurchase(StoreInfo.CurrencyPacks[1], string.Empty, new Dictionary<string, string>());
        StoreEvents.OnMarketPurchase(StoreInfo.Goods[0], string.Empty, new Dictionary<string, string>());
        Assert.Equal(42, Play.Saved.gold);
        Assert.True(Play.Saved.hasPro);
    }

    [Fact]
    public void SharingOnFacebookGivesFourGoldOnce()
    {
        // Sharing adds 4 gold to the starting 2 and then disables its own button.
        Hub().Do("click PRO", "click GET (SHARE)");
        Assert.Equal(6, Play.Saved.gold);
        Assert.True(Play.Saved.sharedFacebook);
        Assert.False(Control("GET (SHARE)").Enabled);
    }

    [Fact]
    public void TheLeaderboardIconSignsInAndShowsTheBoards()
    {
        // Pressing the leaderboard icon while signed out signs in first, saves that state and then
        // shows the boards.
        Hub(p => p.adsCounter = 5).Do("click i_leaderboard");
        Assert.True(Play.Noticed("leaderboards shown"));
        Assert.True(Play.Saved.signedInGPS);
    }
}
