/*
 * Plays hidden-object rooms end to end. Enter boots, lets an optional hook change room data, marks
 * login, back story and loading as done, unlocks one map location, records game-complete events
 * and walks in through the room's entry, returning the won game ids. Remove edits the hospital's
 * saved room XML and runs as that hook, after boot but before the room is entered. The tests check
 * the listed object, remarks on wrong taps, the transition panel, the clue flow, saved found flags
 * and that rooms with pruned data still load.
 */
using System.Collections.Generic;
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
    /// <summary>
    /// Button that dismisses the tutorial dialog after each clue.
    /// </summary>
    const string Dialog = "GUI Root/Tutorial/Button";
    /// <summary>
    /// Prefix of the HUD item slots; append a slot number such as 1.
    /// </summary>
    const string Items = "GUI Root/Hud/Item List/Item ";

    [Fact]
    public void TheHiddenObjectsThenTheTransitionThenTheCluesEndTheShop()
    {
        GameRun.Boot();
        Player p = GameMain.player_data;
        // With the three intro flags set, Start goes straight to the map.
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
        // Any object other than the listed one serves as the wrong tap.
        string unlisted = objects.First(l => l != listed);
        Assert.Contains(listed, objects);
        // Only the first slot is filled; the second slot's label is empty.
        Assert.Equal("", GameRun.Text(Items + "2"));

        GameRun.Tap("DD_" + unlisted + "(Clone)");
        Assert.Contains(GameRun.Log, l => l == "GUI label: Nothing useful here." || l == "GUI label: Just an ordinary thing.");
        GameRun.Wait(2f);
        // A wrong tap leaves the object rendered, the list unchanged and the transition hidden.
        Assert.True(GameRun.Find("DD_" + unlisted + "(Clone)").GetComponent<Renderer>().enabled);
        Assert.Equal(listed, GameRun.Text(Items + "1"));
        Assert.False(GameRun.Shown("GUI Root/HO to Clue"));
        // A tap on empty space afterwards is no second tap on that object: no remark again.
        int remarks = GameRun.Log.Count(l => l.StartsWith("GUI label:"));
        // A new bare GameObject is a tap that hits none of the room's objects.
        EngineHost.Tap(new GameObject("Empty space"));
        GameRun.Wait(2f);
        Assert.Equal(remarks, GameRun.Log.Count(l => l.StartsWith("GUI label:")));

        GameRun.Tap("DD_" + listed + "(Clone)");
        GameRun.Wait(2f);
        // Finding the listed object shows the transition; tapping its panel starts the clue phase
        // with two clues listed.
        Assert.True(GameRun.Shown("GUI Root/HO to Clue"));
        GameRun.Tap("GUI Root/HO to Clue/Panel");
        GameRun.Wait(3f);
        Assert.True(GameRun.Shown("GUI Root/Hud"));
        Assert.Equal("Receipt", GameRun.Text(Items + "1"));
        Assert.Equal("Key", GameRun.Text(Items + "2"));

        foreach (string clue in new[] { "CL_Receipt", "CL_Key" })
        {
            // Each clue is tapped and its dialog dismissed, with waits long enough for each step.
            GameRun.Tap(clue);
            GameRun.Wait(5f);
            GameRun.Tap(Dialog);
            GameRun.Wait(5f);
        }
        Assert.Equal("Nothing else in Dante's shop. Time to go.", GameRun.Text("GUI Root/Tutorial/Label"));
        XmlDocument room = new XmlDocument();
        room.Load(Path.Combine(GameRun.Save, "Users", "dantes_shop.xml"));
        // After both clues the saved room state is IDLE and clue 42 is in the inventory.
        Assert.Equal("IDLE", room.SelectSingleNode("scene/@state").Value);
        Assert.True(p.player_inventory.hasItem("42", ITEM_CATEGORY.CLUE));

        // Dismisses the last dialog, then opens the tablet's clue tab, which lists the clues in
        // the order found.
        GameRun.Tap(Dialog);
        GameRun.Tap("GUI Root/Hud/Tablet Button");
        GameRun.Tap("Clue Button");
        Assert.Equal("Receipt", GameRun.Text("GUI Root/Inventory Screen/Clue Inventory/Slot 1/Label"));
        Assert.Equal("Key", GameRun.Text("GUI Root/Inventory Screen/Clue Inventory/Slot 2/Label"));
        Assert.Equal("", GameRun.Errors());
    }

    // Boots with the tutorials done and the room unlocked, counts the rooms won, and walks in through the entry door.
    static List<string> Enter(string room, string button, string entry, System.Action before = null)
    {
        GameRun.Boot();
        // The hook runs before the flags are set and the room is entered, so it can change saved
        // or cached room data.
        before?.Invoke();
        Player p = GameMain.player_data;
        p.saveloginComplete("1"); p.saveBackStoryComplete("1"); p.saveLoadingComplete("1");
        p.unlockLocationOnMap(room);
        List<string> wins = new List<string>();
        // Records the game_id of each GAME_COMPLETE event from the scene manager.
        Main.scene_manager.addEventListener(ROOM_STATE.GAME_COMPLETE.ToString(), (e, v) => wins.Add((string)e.arguments["game_id"]));
        GameRun.Tap("Start Button");
        GameRun.Wait(4f);
        GameRun.Tap(button);
        GameRun.Wait(4f);
        GameRun.Tap(entry);
        GameRun.Wait(6f);
        return wins;
    }

    [Fact]
    public void AShopIsWonOnceAndARoomWithNothingToSearchIsNotWonAtAll()
    {
        List<string> wins = Enter("3", "Dante's Shop Button", "DD_Entry");
        GameRun.Tap("DD_" + GameRun.Text(Items + "1") + "(Clone)");
        GameRun.Wait(3f);
        // Tapping the listed object in Dante's shop wins game_1_0 exactly once.
        Assert.Equal(new[] { "game_1_0" }, wins);

        wins = Enter("5", "Hospital Button", "HH_Entry");
        GameRun.Tap("HH_Cup(Clone)");
        GameRun.Wait(3f);
        // The cup tap in the hospital wins no game.
        Assert.Empty(wins);
    }

    [Fact]
    public void FindAllMarksTheListedObjectInTheHiddenObjectGameAndWinsOnce()
    {
        // The hidden-object search runs while the room's current game is another node than game_1_0.
        List<string> wins = Enter("3", "Dante's Shop Button", "DD_Entry", () => GameMain.game_resource_cache.room_scene_cache["3"].current_game = "game_2_0");
        string listed = GameRun.Text(Items + "1");
        HiddenObjectGameLogic game = Main.scene_manager.current_scene.GetComponent<HiddenObjectGameLogic>();

        // A second call must neither clear the found flag nor raise a second win.
        game.removeAllHO();
        game.removeAllHO();

        XmlDocument room = new XmlDocument();
        room.Load(Path.Combine(GameRun.Save, "Users", "dantes_shop.xml"));
        // Reads the found attribute of the listed object under game instance game_1_0 in the saved
        // file.
        Assert.Equal("1", room.SelectSingleNode("scene/game[@instance='game_1_0']//game_obj[@label='" + listed + "']/@found").Value);
        Assert.Single(wins);
    }

    // The hospital's saved room data with the given nodes removed.
    static void Remove(params string[] xpaths)
    {
        string file = Path.Combine(GameRun.Save, "Users", "hospital.xml");
        XmlDocument room = new XmlDocument();
        room.Load(file);
        // Each XPath removes the first node it matches, in the order given.
        foreach (string xpath in xpaths)
        {
            XmlNode node = room.SelectSingleNode(xpath);
            node.ParentNode.RemoveChild(node);
        }
        room.Save(file);
    }

    [Fact]
    public void ARoomWithFewerForensicSlotsStillLoads()
    {
        // The fifth slot is removed before the fourth; in the other order the fifth would have
        // shifted to index 4 and game_obj[5] would match nothing.
        Enter("5", "Hospital Button", "HH_Entry", () => Remove("scene/forensic_items/game_obj[5]", "scene/forensic_items/game_obj[4]"));

        Assert.True(Main.game_data.is_scene_loaded);
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void ARoomWithoutACutSceneIsSetUpAndShown()
    {
        Enter("5", "Hospital Button", "HH_Entry", () => Remove("scene/cut_scene"));

        // Without a cut scene the room still gets its hidden-object logic and shows the HUD.
        Assert.NotNull(Main.scene_manager.current_scene.GetComponent<HiddenObjectGameLogic>());
        Assert.True(GameRun.Shown("GUI Root/Hud"));
        Assert.Equal("", GameRun.Errors());
    }
}
