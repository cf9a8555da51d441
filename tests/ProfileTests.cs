/*
 * Checks what the player profile and inventory carry across restarts. Each test boots, plays or
 * calls into the game, then boots again on GameRun.Save, so the second run reads the XML the first
 * one wrote under Users. Some tests edit those files between boots by plain string replacement to
 * model a save that lacks an entry or holds an unknown one. The replaced text must match the
 * game's output exactly, or the edit silently changes nothing.
 */
using System.Globalization;
using System.IO;
using Assets.Scripts.Com.Cyvalio.Game.Core;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.Data.PlayerObjects;
using Assets.Scripts.Com.Game.Data.InventoryObject;
using Xunit;

public class ProfileTests
{
    [Fact]
    public void TheProfileIsSavedAtLoginAndReadBackOnTheNextStart()
    {
        GameRun.Boot();
        GameRun.Tap("Start Button");
        GameRun.Wait(3f);
        GameRun.Find("Name Input").GetComponent<UIInput>().value = "Bob";
        GameRun.Tap("Login Button");
        GameRun.Wait(3f);
        // Called after login so that the location list read back after the restart includes key 2.
        GameMain.player_data.unlockLocationOnMap("2");

        GameRun.Boot(GameRun.Save);
        Player player = GameMain.player_data;
        Assert.Equal("Bob", player.user_name);
        Assert.Equal("1", player.has_logged_in);
        Assert.Equal("LOCKED", player.unlocked_location_id["2"]);
        // Shows a dialogue whose text includes the player name, to check that the restored name
        // reaches rendered text and not only the field.
        Main.game_data.showDialogue("101");
        GameRun.Wait(1f);
        Assert.StartsWith("Welcome, [99ff00]Bob[-].", QuestTests.Line());
        Assert.Equal("", GameRun.Errors());
    }

    static string Users(string file) { return Path.Combine(GameRun.Save, "Users", file); }

    [Fact]
    public void AProfileSavedInOneRegionLoadsInAnother()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // The first boot writes the save under one culture and the second reads it under
            // another. The finally block restores the culture for later tests.
            CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
            GameRun.Boot();
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            GameRun.Boot(GameRun.Save);
            Assert.True(GameRun.Shown("Main Menu Screen"));
            Assert.Equal("", GameRun.Errors());
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void ARoomMissingFromTheSavedProfileIsAddedWhenEntered()
    {
        GameRun.Boot();
        string profile = File.ReadAllText(Users("user_profile.xml"));
        // Removes room 2's entry from the saved profile. The string must match the saved element
        // exactly, or nothing is removed.
        File.WriteAllText(Users("user_profile.xml"), profile.Replace("<location_state id=\"2\" state=\"LOCKED\" instance=\"marias_house\" />", ""));
        GameRun.Boot(GameRun.Save);
        Main.game_data.RenderNewScene("marias_house");
        GameRun.Wait(3f);
        // The test relies on this save writing the profile again, which puts the room entry added
        // on entering into the file for the next boot.
        GameMain.player_data.saveUserName("Bob");
        Assert.Equal("", GameRun.Errors());

        GameRun.Boot(GameRun.Save);
        Assert.Equal("ENTERED_ROOM", GameMain.player_data.location_cache["marias_house"].state);
    }

    static void Play(params string[] steps)
    {
        foreach (string step in steps) { GameRun.Tap(step); GameRun.Wait(5f); }
    }

    const string Log = "GUI Root/Inventory Screen/Log Book/Label";

    // The case paper (quest 5) and Maria's house (quest 9) write their log entries; the station and the house
    // are rendered directly rather than reached through the first-run screens and the map, and the restart
    // lands on the map.
    [Fact]
    public void LogEntriesAddedInPlayAreListedInTheLogTabAndAfterARestart()
    {
        GameRun.Boot();
        Main.game_data.RenderNewScene("police_station");
        GameRun.Wait(3f);
        Play("GUI Root/Tutorial/Button", "Next Button", "Next Button", "PL_CasePaper", "Investigate");
        Main.game_data.RenderNewScene("marias_house");
        GameRun.Wait(3f);
        Play("GUI Root/Tutorial/Button", "MM_Entry", "CL_Photo", "GUI Root/Tutorial/Button", "CL_Letter", "GUI Root/Tutorial/Button");
        Play("GUI Root/Hud/Tablet Button", "Log Button");
        string entries = "A woman was found dead at her home. The case is yours.\nSearch Maria's house for clues.\n"
            + "Maria's house searched: a torn photo and a letter without a name.";
        Assert.True(GameRun.Shown(Log));
        Assert.Equal(entries, GameRun.Text(Log));

        Player p = GameMain.player_data;
        // Marking login, back story and loading complete lets the restart skip the first-run
        // screens.
        p.saveloginComplete("1"); p.saveBackStoryComplete("1"); p.saveLoadingComplete("1");
        GameRun.Boot(GameRun.Save);
        // The log label is empty straight after the restart, so the later match shows the entries
        // were reloaded and not left over.
        Assert.Equal("", GameRun.Text(Log));
        Play("Start Button", "GUI Root/Map Screen/Tablet Button", "Log Button");
        Assert.True(GameRun.Shown(Log));
        Assert.Equal(entries, GameRun.Text(Log));
        Play("GUI Root/Inventory Screen/Close Button");
        Assert.False(GameRun.Shown("Inventory Screen"));
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void InventoryKeepsCountsUpToTheMaximumAndDropsEmptyCluesAndUnknownItems()
    {
        GameRun.Boot();
        PlayerInventory inventory = GameMain.player_data.player_inventory;
        // 99 of item 1 fit, and one more is refused because the count is already at its cap.
        Assert.True(inventory.addItemToUserInventory("1", 99));
        Assert.False(inventory.addItemToUserInventory("1"));
        Assert.True(inventory.addItemToUserInventory("21"));
        InventoryItem clue = inventory.getInventoryItem("21");
        Assert.True(inventory.removeItemFromInventory("21", 1));
        // The held reference now has count zero, so a further decrease is refused.
        Assert.False(clue.decreaseCount());
        Assert.True(inventory.removeItemFromInventory("2", 5));
        string saved = File.ReadAllText(Users("user_inventory.xml"));
        // Replace hits every closing category tag, so each category in the file gains an item with
        // the unknown id 999.
        File.WriteAllText(Users("user_inventory.xml"), saved.Replace("</item_category>", "<item count=\"1\" id=\"999\" /></item_category>"));

        GameRun.Boot(GameRun.Save);
        inventory = GameMain.player_data.player_inventory;
        Assert.Equal(99u, inventory.getInventoryItem("1").count);
        // An emptied non-clue item is kept with count zero, while the emptied clue 21 is gone
        // after the reload.
        Assert.Equal(0u, inventory.getInventoryItem("2").count);
        Assert.Equal(2u, inventory.getInventoryItem("3").count);
        Assert.Null(inventory.getInventoryItem("21"));
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void TheTabletButtonOfTheHiddenHudOpensTheTablet()
    {
        GameRun.Boot();
        // The HUD is shown directly through the GUI manager, with no room entered, before its
        // tablet button is tapped.
        Main.gui_manager.showUIScreen(Screens.HUD, true, true);
        GameRun.Wait(1f);
        GameRun.Tap("GUI Root/Hud/Tablet Button");
        GameRun.Wait(1f);

        Assert.True(GameRun.Shown("Inventory Screen"));
        Assert.Equal("", GameRun.Errors());
    }
}
