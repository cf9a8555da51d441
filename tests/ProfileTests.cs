using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.Data.PlayerObjects;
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
        GameMain.player_data.unlockLocationOnMap("2");

        GameRun.Boot(GameRun.Save);
        Player player = GameMain.player_data;
        Assert.Equal("Bob", player.user_name);
        Assert.Equal("1", player.has_logged_in);
        Assert.Equal("LOCKED", player.unlocked_location_id["2"]);
        Main.game_data.showDialogue("101");
        GameRun.Wait(1f);
        Assert.StartsWith("Welcome, [99ff00]Bob[-].", QuestTests.Line());
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void InventoryKeepsCountsUpToTheMaximumAndDropsEmptyClues()
    {
        GameRun.Boot();
        PlayerInventory inventory = GameMain.player_data.player_inventory;
        Assert.True(inventory.addItemToUserInventory("1", 99));
        Assert.False(inventory.addItemToUserInventory("1"));
        Assert.True(inventory.addItemToUserInventory("21"));
        Assert.True(inventory.removeItemFromInventory("21", 1));
        Assert.True(inventory.removeItemFromInventory("2", 5));

        GameRun.Boot(GameRun.Save);
        inventory = GameMain.player_data.player_inventory;
        Assert.Equal(99u, inventory.getInventoryItem("1").count);
        Assert.Equal(0u, inventory.getInventoryItem("2").count);
        Assert.Equal(2u, inventory.getInventoryItem("3").count);
        Assert.Null(inventory.getInventoryItem("21"));
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void TheTabletButtonOfTheHiddenHudOpensTheTablet()
    {
        GameRun.Boot();
        Main.gui_manager.showUIScreen(Screens.HUD, true, true);
        GameRun.Wait(1f);
        GameRun.Tap("GUI Root/Hud/Tablet Button");
        GameRun.Wait(1f);

        Assert.True(GameRun.Shown("Inventory Screen"));
        Assert.Equal("", GameRun.Errors());
    }
}
