using System.IO;
using System.Linq;
using System.Xml;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;
using Assets.Scripts.Com.Cyvalio.Game.Data.PlayerObjects;
using UnityEngine;
using Xunit;

// Dante's shop in one visit: its hidden objects, the "HO to Clue" transition, then its clues.
public class HiddenObjectTests
{
    const string Dialog = "GUI Root/Tutorial/Button";
    const string Items = "GUI Root/Hud/Item List/Item ";

    [Fact]
    public void TheHiddenObjectsThenTheTransitionThenTheCluesEndTheShop()
    {
        GameRun.Boot();
        Player p = GameMain.player_data;
        p.saveloginComplete("1"); p.saveBackStoryComplete("1"); p.saveLoadingComplete("1");
        p.unlockLocationOnMap("3");
        GameRun.Tap("Start Button");
        GameRun.Wait(4f);
        GameRun.Tap("Dante's Shop Button");
        GameRun.Wait(4f);
        GameRun.Tap("DD_Entry");
        GameRun.Wait(6f);

        // One of the three objects is listed, picked at random; tapping another gives a remark.
        string[] objects = { "Cup", "Clock", "Scissors" };
        string listed = GameRun.Text(Items + "1");
        string unlisted = objects.First(l => l != listed);
        Assert.Contains(listed, objects);
        Assert.Equal("", GameRun.Text(Items + "2"));

        GameRun.Tap("DD_" + unlisted + "(Clone)");
        Assert.Contains(GameRun.Log, l => l == "GUI label: Nothing useful here." || l == "GUI label: Just an ordinary thing.");
        GameRun.Wait(2f);
        Assert.True(GameRun.Find("DD_" + unlisted + "(Clone)").GetComponent<Renderer>().enabled);
        Assert.Equal(listed, GameRun.Text(Items + "1"));
        Assert.False(GameRun.Shown("GUI Root/HO to Clue"));
        // A tap on empty space afterwards is no second tap on that object: no remark again.
        int remarks = GameRun.Log.Count(l => l.StartsWith("GUI label:"));
        EngineHost.Tap(new GameObject("Empty space"));
        GameRun.Wait(2f);
        Assert.Equal(remarks, GameRun.Log.Count(l => l.StartsWith("GUI label:")));

        GameRun.Tap("DD_" + listed + "(Clone)");
        GameRun.Wait(2f);
        Assert.True(GameRun.Shown("GUI Root/HO to Clue"));
        GameRun.Tap("GUI Root/HO to Clue/Panel");
        GameRun.Wait(3f);
        Assert.True(GameRun.Shown("GUI Root/Hud"));
        Assert.Equal("Receipt", GameRun.Text(Items + "1"));
        Assert.Equal("Key", GameRun.Text(Items + "2"));

        foreach (string clue in new[] { "CL_Receipt", "CL_Key" })
        {
            GameRun.Tap(clue);
            GameRun.Wait(5f);
            GameRun.Tap(Dialog);
            GameRun.Wait(5f);
        }
        Assert.Equal("Nothing else in Dante's shop. Time to go.", GameRun.Text("GUI Root/Tutorial/Label"));
        XmlDocument room = new XmlDocument();
        room.Load(Path.Combine(GameRun.Save, "Users", "dantes_shop.xml"));
        Assert.Equal("IDLE", room.SelectSingleNode("scene/@state").Value);
        Assert.True(p.player_inventory.hasItem("42", ITEM_CATEGORY.CLUE));

        GameRun.Tap(Dialog);
        GameRun.Tap("GUI Root/Hud/Tablet Button");
        GameRun.Tap("Clue Button");
        Assert.Equal("Receipt", GameRun.Text("GUI Root/Inventory Screen/Clue Inventory/Slot 1/Label"));
        Assert.Equal("Key", GameRun.Text("GUI Root/Inventory Screen/Clue Inventory/Slot 2/Label"));
        Assert.Equal("", GameRun.Errors());
    }
}
