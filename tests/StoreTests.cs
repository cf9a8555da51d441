/*
 * Tests that drive the game through GameRun and check the store, unlock, settings, music, credits,
 * profile and UI-text flows. A typical test boots a fresh save, rewrites the saved profile XML,
 * and boots again from that save. It then taps objects by name or path, waits in game seconds, and
 * asserts on what is shown, label texts, the log, player data and the error output. The store
 * tests share one setup, in which finishing quest 42 makes Elise's house unlock while the
 * "fullgame" item is not owned.
 */
using System.IO;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.QuestCore;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class StoreTests
{
    // A saved player past the first run, with the given map locations, starting from the main menu onto the map.
    static void MapWith(string locations, string from = null, string to = null)
    {
        // A Boot with no arguments creates a new save folder, and the profile inside it is edited
        // before the game reads it again.
        GameRun.Boot();
        string profile = Path.Combine(GameRun.Save, "Users", "user_profile.xml");
        // The first Replace matches only the exact default text with all three flags at "0", and
        // it marks the first run as done. The second swaps the default single unlocked location
        // for the given list, e.g. "1|UNLOCKED,2|UNLOCKED".
        string text = File.ReadAllText(profile)
            .Replace("has_logged_in=\"0\" loading_anim_complete=\"0\" back_story_played=\"0\"", "has_logged_in=\"1\" loading_anim_complete=\"1\" back_story_played=\"1\"")
            .Replace("unlocked_locations=\"1|UNLOCKED\"", "unlocked_locations=\"" + locations + "\"");
        // The optional third replacement runs only when from is not null, e.g. to set room 3 from
        // LOCKED to ENTERED_ROOM.
        File.WriteAllText(profile, from == null ? text : text.Replace(from, to));
        StartAgain();
    }

    /// <summary>
    /// Boots from the edited save, taps Start and waits four seconds so the map is up before any
    /// test acts on it.
    /// </summary>
    static void StartAgain() { GameRun.Boot(GameRun.Save); GameRun.Tap("Start Button"); GameRun.Wait(4f); }

    // In play: the quest that closes Dante's shop (42) is done, so quest 18 unlocks Elise's house (room 4) and the
    // hospital; the next map visit opens their locks.
    static void MapWithElisesHouseUnlocking()
    {
        MapWith("1|UNLOCKED");
        // Completes quest 42 on the live quest manager, then restarts from the save; the tests
        // expect the following map to show the unlock.
        GameMain.quest_manager.findQuestId("42").setState(QUEST_STATE.QUEST_COMPLETED);
        StartAgain();
    }

    /// <summary>
    /// Path prefix for the purchase screen, e.g. P + "Buy Button" is "GUI Root/Purchase_Screen/Buy
    /// Button".
    /// </summary>
    const string P = "GUI Root/Purchase_Screen/";


    /// <summary>
    /// True only while both purchase marks are absent: isPurchased is not "1" and the PURCHASED
    /// pref reads 0. Either mark on its own counts as bought.
    /// </summary>
    static bool Locked() { return GameMain.player_data.isPurchased != "1" && PlayerPrefs.GetInt("PURCHASED") == 0; }

    [Fact]
    public void InPlayElisesHouseUnlocksWithThePopupAndThePurchaseScreenAndBuyLeavesItLocked()
    {
        MapWithElisesHouseUnlocking();
        Assert.True(GameRun.Shown("Purchase_Screen") && GameRun.Shown("AdsBuyScreen"));
        Assert.True(GameRun.Find("Hospital Button").GetComponent<UIButton>().isEnabled);
        Assert.Equal("$1.99", GameRun.Text(P + "amount_text"));
        Assert.Contains("AppsFlyer event: Upscale Initiated = yes", GameRun.Log);
        Assert.Contains("AppsFlyer event: Elise's House Button = Location Unlocked", GameRun.Log);
        // In this run a purchase is cancelled, so the log shows the cancellation and the game
        // stays locked.
        GameRun.Tap(P + "Buy Button");
        Assert.Contains("onMarketPurchaseCancelled...fullgame", GameRun.Log);
        Assert.True(Locked());
        // Later closes the screen, but tapping the house opens it again and the player does not
        // move there.
        GameRun.Tap(P + "Later Button");
        GameRun.Wait(1f);
        Assert.False(GameRun.Shown("Purchase_Screen"));
        GameRun.Tap("Elise's House Button");
        GameRun.Wait(2f);
        Assert.True(GameRun.Shown("Purchase_Screen"));
        Assert.NotEqual("elises_house", GameMain.player_data.at_location);
        // An empty string means no errors were recorded during the whole run.
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void ASecondStartWithTheSavedProfileStaysLocked()
    {
        MapWithElisesHouseUnlocking();
        // A second restart from the same save does not show the popup again, yet the house still
        // asks for the purchase.
        StartAgain();
        Assert.False(GameRun.Shown("Purchase_Screen"));
        GameRun.Tap("Elise's House Button");
        GameRun.Wait(2f);
        Assert.True(GameRun.Shown("Purchase_Screen"));
        Assert.NotEqual("elises_house", GameMain.player_data.at_location);
    }

    [Fact]
    public void RestoreOnTheMapRestoresNothing()
    {
        MapWithElisesHouseUnlocking();
        // Restoring purchases runs during the unlock flow and fails, and the saved profile keeps
        // is_purchased at 0.
        Assert.Contains("Restoring Failed ---- GameMain.player_data.isPurchased = > 0", GameRun.Log);
        Assert.Contains("<is_purchased>0</is_purchased>", File.ReadAllText(Path.Combine(GameRun.Save, "Users", "user_profile.xml")));
    }

    [Fact]
    public void PromoCodeIsRefusedAndTheCouponCounterIsRead()
    {
        MapWithElisesHouseUnlocking();
        // The coupon counter is fetched as JSON and logged before any code is typed.
        Assert.Contains("JSON String from the URL : {\"couponCounter\":0}", GameRun.Log);
        GameRun.Find(P + "Coupon Input").GetComponent<UIInput>().value = "FREEGAME";
        GameRun.Tap(P + "Redeem Button");
        GameRun.Wait(1f);
        Assert.Equal("*Coupon code error", GameRun.Text(P + "coupon_result"));
        Assert.Equal("$1.99", GameRun.Text(P + "amount_text"));
        // After a refused code the price, the Redeem button and the lock are all unchanged.
        Assert.True(GameRun.Find(P + "Redeem Button").GetComponent<UIButton>().isEnabled);
        Assert.True(Locked());
    }

    [Fact]
    public void AdsOrBuyPopupWatchFindsNoVideo()
    {
        MapWithElisesHouseUnlocking();
        GameRun.Tap(P + "Later Button");
        Assert.Equal("Elise's house is part of the full game. Watch a video or buy it.", GameRun.Text("GUI Root/AdsBuyScreen/label_text"));
        // With no video available, Watch closes both screens and nothing is unlocked.
        GameRun.Tap("GUI Root/AdsBuyScreen/Watch Button");
        GameRun.Wait(1f);
        Assert.False(GameRun.Shown("AdsBuyScreen"));
        Assert.False(GameRun.Shown("Purchase_Screen"));
        Assert.True(Locked());
    }

    [Fact]
    public void AdsOrBuyPopupBuyOpensThePurchaseScreen()
    {
        MapWithElisesHouseUnlocking();
        GameRun.Tap(P + "Later Button");
        GameRun.Tap("GUI Root/AdsBuyScreen/Buy Button");
        GameRun.Wait(1f);
        Assert.False(GameRun.Shown("AdsBuyScreen"));
        Assert.True(GameRun.Shown("Purchase_Screen"));
    }

    [Fact]
    public void OnlyABalanceGivenByTheTestUnlocksElisesHouse()
    {
        // The balance is set before boot so the game starts as purchased, and the finally block
        // sets it back to 0 even when an assert fails.
        StoreInventory.SetItemBalance("fullgame", 1);
        try
        {
            MapWithElisesHouseUnlocking();
            Assert.Equal("1", GameMain.player_data.isPurchased);
            Assert.False(GameRun.Shown("Purchase_Screen"));
            Assert.False(GameRun.Shown("AdsBuyScreen"));
            GameRun.Tap("Elise's House Button");
            GameRun.Wait(1f);
            // Once the game is owned, the same tap enters the house instead of opening the
            // purchase screen.
            Assert.Equal("elises_house", GameMain.player_data.at_location);
            Assert.False(GameRun.Shown("Purchase_Screen"));
        }
        finally
        {
            StoreInventory.SetItemBalance("fullgame", 0);
        }
    }

    [Fact]
    public void SettingsSoundToggleAndVolumeSliderSetTheVolumeBothWays()
    {
        GameRun.Boot();
        AudioSource music = Main.main_canvas.player.GetComponent<AudioSource>();
        Assert.Equal("Crime Mystery and the Adventures Remix", music.clip.name);
        GameRun.Tap("Settings Button");
        GameRun.Wait(1f);
        Assert.True(GameRun.Shown("Settings Screen"));
        GameRun.Tap("GUI Root/Settings Screen/Panel/Sound");
        // Each Sound tap flips game_volume between 0 and 1.
        Assert.Equal(0f, GameMain.player_data.game_volume);
        GameRun.Tap("GUI Root/Settings Screen/Panel/Sound");
        Assert.Equal(1f, GameMain.player_data.game_volume);
        GameObject slider = GameRun.Find("GUI Root/Settings Screen/Panel/Volume Slider");
        // Dragging toward the Close button pushes the slider to 1, which gives a music volume of
        // 0; dragging toward the Tablet button gives 0 and full volume. The slider and the volume
        // run in opposite directions.
        EngineHost.Drag(slider, GameRun.Find("GUI Root/Settings Screen/Panel/Close Button"));
        GameRun.Wait(0.5f);
        Assert.Equal(1f, slider.GetComponent<UISlider>().value);
        Assert.Equal(0f, music.volume);
        EngineHost.Drag(slider, GameRun.Find("GUI Root/Hud/Tablet Button"));
        GameRun.Wait(0.5f);
        Assert.Equal(0f, slider.GetComponent<UISlider>().value);
        Assert.Equal(1f, music.volume);
        GameRun.Tap("GUI Root/Settings Screen/Panel/Close Button");
        GameRun.Wait(2f);
        Assert.False(GameRun.Shown("Settings Screen"));
        Assert.True(GameRun.Find("Start Button").GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void MusicFadesOutOverTheFadeTimeAndWaitsWhilePaused()
    {
        GameRun.Boot();
        AudioSource music = Main.main_canvas.player.GetComponent<AudioSource>();
        SoundManager sound = Main.main_canvas.player.GetComponent<SoundManager>();
        // With timeScale at 0 the two-second fade makes no progress, so volume stays near 1. After
        // the first game second it sits near 0.5, and after 2.1 seconds in total it is 0.
        Time.timeScale = 0;
        sound.StartCoroutine(sound.FadeAudio(2f, Fade.Out, music));
        GameRun.Wait(1f);
        Assert.InRange(music.volume, 0.99f, 1f);
        Time.timeScale = 1;
        GameRun.Wait(1f);
        Assert.InRange(music.volume, 0.4f, 0.6f);
        GameRun.Wait(1.1f);
        Assert.Equal(0f, music.volume);
    }

    [Fact]
    public void CreditsShowTheCreditsTextScrollingAndClose()
    {
        GameRun.Boot();
        GameRun.Tap("Credits Button");
        GameRun.Wait(1f);
        GameObject text = GameRun.Find("Credits Text");
        // The credits text is a company line, a blank line, then a title followed by its names.
        Assert.Equal("Case Files Team\n\nDevelopment\nProgrammer\nArtist\n\nThanks\nEveryone who played", text.GetComponent<UILabel>().text);
        float y = text.transform.position.y;
        GameRun.Wait(2f);
        // A higher y after two seconds means the text scrolls upward.
        Assert.True(text.transform.position.y > y);
        GameRun.Tap("GUI Root/Credits Screen/Panel/Close Button");
        GameRun.Wait(2f);
        Assert.False(GameRun.Shown("Credits Screen"));
    }

    [Fact]
    public void CreditsShowEveryCompanyInTheCreditsFile()
    {
        // The resources are copied to a unique temp folder so credits.xml can be replaced without
        // touching the source tree.
        string resources = Path.Combine(Path.GetTempPath(), "game-res-" + System.Guid.NewGuid().ToString("N"));
        foreach (string f in Directory.GetFiles(Path.Combine(GameRun.Root, "src", "Resources"), "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(resources, Path.GetRelativePath(Path.Combine(GameRun.Root, "src", "Resources"), f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        // Two companies with one title and one employee each. Every company is followed by a blank
        // line and then its title and names, which gives
        // "Studio\n\nArt\nAnn\n\nPublisher\n\nSales\nBo".
        File.WriteAllText(Path.Combine(resources, "credits.xml"), "<root><company name=\"Studio\"><title name=\"Art\"><group><employee name=\"Ann\"/></group></title></company>"
            + "<company name=\"Publisher\"><title name=\"Sales\"><group><employee name=\"Bo\"/></group></title></company></root>");
        GameRun.Boot(resources: resources);
        GameRun.Tap("Credits Button");
        GameRun.Wait(1f);
        Assert.Equal("Studio\n\nArt\nAnn\n\nPublisher\n\nSales\nBo", GameRun.Text("Credits Text"));
    }

    [Fact]
    public void ProfilesBrowseDiscoveredCharactersOnly()
    {
        // Locations 1 and 2 are unlocked and room 3 is saved as entered, so entering Maria's house
        // sets up the discovered profiles.
        MapWith("1|UNLOCKED,2|UNLOCKED", "id=\"3\" state=\"LOCKED\"", "id=\"3\" state=\"ENTERED_ROOM\"");
        GameRun.Tap("Maria's House Button");
        GameRun.Wait(10f);
        GameRun.Tap("MM_Entry");
        GameRun.Wait(5f);
        GameRun.Tap("GUI Root/Hud/Tablet Button");
        GameRun.Wait(2f);
        Assert.Equal("Maria", GameRun.Text("GUI Root/Inventory Screen/Profiles/Name"));
        GameRun.Tap("Profile Next");
        Assert.Equal("Dante", GameRun.Text("GUI Root/Inventory Screen/Profiles/Name"));
        Assert.Equal("45", GameRun.Text("GUI Root/Inventory Screen/Profiles/Text/Age/Value"));
        Assert.True(GameRun.Shown("Tab Dante"));
        // Next on the last discovered profile stays on Dante, and Previous goes back to Maria.
        GameRun.Tap("Profile Next");
        Assert.Equal("Dante", GameRun.Text("GUI Root/Inventory Screen/Profiles/Name"));
        GameRun.Tap("Profile Previous");
        Assert.Equal("Maria", GameRun.Text("GUI Root/Inventory Screen/Profiles/Name"));
    }

    [Fact]
    public void UiTextFillsTheMenuAndLoginLabels()
    {
        GameRun.Boot();
        // The menu, profile and analyzer labels are expected to be filled with UI text as soon as
        // the game boots.
        Assert.Equal("Start", GameRun.Text("GUI Root/Main Menu Screen/Start Button/Label"));
        Assert.Equal("Credits", GameRun.Text("GUI Root/Main Menu Screen/Credits Button/Label"));
        Assert.Equal("Enter your name", GameRun.Text("GUI Root/Profile Screen/Title"));
        Assert.Equal("Analyze", GameRun.Text("GUI Root/Analyzer/Analyze Button/Label"));
    }
}
