/*
 * Tests the house room by playing into it. ToMap taps through the first-run screens to the map,
 * and EnterMaria walks through the front door. The tests then tap clues, hidden objects, tools and
 * switches, and check the HUD, the inventory screens and the room file the game saves, read back
 * through XPath. A few tests instead build bare GameObjects with one component to check touch look
 * and walking, part tagging and proximity reports outside any room.
 */
using System.IO;
using System.Linq;
using System.Xml;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;
using Assets.Scripts.Cyvalio.Engine.Core.System.Command;
using UnityEngine;
using Xunit;

// Maria's house as a player meets it: from the map through the front door, its items, and back out.
public class RoomTests
{
    /// <summary>
    /// Taps in order from the start screen to the map. ToMap types the name just before Login is
    /// tapped.
    /// </summary>
    static readonly string[] FirstRunToMap = {
        "Start Button", "Login Button", "Intro Next Button", "Intro Next Button", "Intro Next Button", "Intro Next Button",
        "Thumb Button", "Thumb Button", "GUI Root/Tutorial/Button", "Next Button", "Next Button", "PL_CasePaper",
        "Investigate", "GUI Root/Tutorial/Button", "GUI Root/Hud/Tablet Button", "GUI Root/Tutorial/Button",
        "Close Button", "PL_Exit" };
    /// <summary>
    /// Order matters: a tool's position in this list plus one numbers its slot on the forensic
    /// inventory screen.
    /// </summary>
    static readonly string[] Forensics = { "FR_Magnifying_Glass", "FR_ClearTape", "FR_Beaker", "FR_Thermometer", "FR_Glows" };
    const string Dialog = "GUI Root/Tutorial/Button";

    static void ToMap()
    {
        GameRun.Boot();
        foreach (string step in FirstRunToMap)
        {
            if (step == "Login Button") GameRun.Find("Name Input").GetComponent<UIInput>().value = "Bob";
            GameRun.Tap(step);
            GameRun.Wait(5f);
        }
        Assert.True(GameRun.Shown("Map Screen"));
    }

    // From the map into Maria's house, through the entry door and the walk in.
    static void EnterMaria(bool firstVisit = true)
    {
        GameRun.Tap("Maria's House Button");
        GameRun.Wait(3f);
        // Only the first visit shows a tutorial line, which is dismissed before the entry door is
        // tapped.
        if (firstVisit) GameRun.Tap(Dialog);
        GameRun.Tap("MM_Entry");
        GameRun.Wait(6f);
    }


    /// <summary>
    /// Loads the saved room file on each call, so it sees what the game last wrote. An XPath that
    /// matches nothing returns null, and the caller's .Value then throws.
    /// </summary>
    static XmlNode RoomItem(string xpath)
    {
        XmlDocument room = new XmlDocument();
        room.Load(Path.Combine(GameRun.Save, "Users", "marias_house.xml"));
        return room.SelectSingleNode(xpath);
    }

    /// <summary>
    /// A clue tap opens the photo view, and the tutorial button closes it again.
    /// </summary>
    static void FindClue(string clue)
    {
        GameRun.Tap(clue);
        GameRun.Wait(5f);
        Assert.True(GameRun.Shown("Photo Click"));
        GameRun.Tap(Dialog);
        GameRun.Wait(5f);
    }

    [Fact]
    public void EnteringMariasHouseAttachesTheRoomLogicAndListsItsClues()
    {
        ToMap();
        EnterMaria();

        Scene room = Main.scene_manager.current_scene;
        Assert.Equal("marias_house", room.instance_name);
        Assert.NotNull(room.GetComponent<HiddenObjectGameLogic>());
        Assert.True(GameRun.Shown("GUI Root/Hud"));
        // The HUD lists the room's clues in order.
        Assert.Equal("Torn photo", GameRun.Text("GUI Root/Hud/Item List/Item 1"));
        Assert.Equal("Letter", GameRun.Text("GUI Root/Hud/Item List/Item 2"));
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void AClueGoesThroughThePhotoClickIntoTheClueInventory()
    {
        ToMap();
        EnterMaria();

        FindClue("CL_Photo");
        Assert.False(GameRun.Shown("CL_Photo"));
        // During play the found clue's slot is blanked rather than the list shifting up. The
        // restart test further down shows the rebuilt list.
        Assert.Equal("", GameRun.Text("GUI Root/Hud/Item List/Item 1"));
        GameRun.Tap("GUI Root/Hud/Tablet Button");
        GameRun.Tap("Clue Button");
        Assert.Equal("Torn photo", GameRun.Text("GUI Root/Inventory Screen/Clue Inventory/Slot 1/Label"));
        // The found flag is stored on the clue object inside the game_2_0 section of the room
        // file.
        Assert.Equal("1", RoomItem("scene/game[@instance='game_2_0']//game_obj[@instance='CL_Photo']/@found").Value);
    }

    [Fact]
    public void FindingEveryClueWinsTheRoomAndSavesItsState()
    {
        ToMap();
        EnterMaria();

        FindClue("CL_Photo");
        FindClue("CL_Letter");

        Assert.Equal("I found everything here. Time to leave.", GameRun.Text("GUI Root/Tutorial/Label"));
        Assert.Equal("IDLE", RoomItem("scene/@state").Value);
        // Both clue objects are flagged found, and clue item 22 is in the clue inventory.
        Assert.Equal(2, RoomItem("scene/game[@instance='game_2_0']").SelectNodes(".//game_obj[@found='1']").Count);
        Assert.True(GameMain.player_data.player_inventory.hasItem("22", ITEM_CATEGORY.CLUE));
    }

    [Fact]
    public void AHiddenObjectPlaysItsFoundAnimationThenHidesAndIsSaved()
    {
        ToMap();
        EnterMaria();
        // Taken before the tap so the cup can still be checked after it hides.
        GameObject cup = GameRun.Find("MM_Cup(Clone)");

        GameRun.Tap("MM_Cup(Clone)");
        GameRun.Wait(3f);

        Assert.False(cup.GetComponent<Renderer>().enabled);
        Assert.Equal("1", RoomItem("scene/game[@instance='game_1_0']//game_obj[@instance='MM_Cup']/@found").Value);
        // A hidden object leaves the clue list untouched.
        Assert.Equal("Torn photo", GameRun.Text("GUI Root/Hud/Item List/Item 1"));
    }

    [Fact]
    public void AForensicItemWithinReachLandsInTheForensicInventory()
    {
        ToMap();
        EnterMaria();
        Vector3 player = Main.main_canvas.getPlayerCurrentPostion();
        // The tools are sorted by distance from the player. The nearest is taken to be within
        // reach and the farthest out of it.
        string[] byDistance = Forensics.OrderBy(n => Vector3.Distance(GameRun.Find(n + "(Clone)").transform.position, player)).ToArray();
        string tool = byDistance[0], far = byDistance[4];
        // For example, FR_Beaker is third in Forensics, so its count sits under Forensic_3.
        string count = "GUI Root/Inventory Screen/Forensic Items/Forensic_" + (System.Array.IndexOf(Forensics, tool) + 1) + "/Sprite/count";
        GameRun.Tap("GUI Root/Hud/Tablet Button");
        GameRun.Tap("Forensic Button");
        int before = int.Parse(GameRun.Text(count));
        GameRun.Tap("Close Button");

        // The far tool is tapped first, and its found flag of 0, checked below, shows it was not
        // picked up.
        GameRun.Tap(far + "(Clone)");
        GameRun.Tap(tool + "(Clone)");
        GameRun.Wait(2f);
        GameRun.Tap("GUI Root/Hud/Tablet Button");
        GameRun.Tap("Forensic Button");

        Assert.Equal(before + 1, int.Parse(GameRun.Text(count)));
        Assert.False(GameRun.Find(tool + "(Clone)").GetComponent<Renderer>().enabled);
        Assert.Equal("1", RoomItem("scene/forensic_items/game_obj[@instance='" + tool + "']/@found").Value);
        Assert.Equal("0", RoomItem("scene/forensic_items/game_obj[@instance='" + far + "']/@found").Value);
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void TheDrawerAndTheLightSwitchToggle()
    {
        ToMap();
        EnterMaria();
        InteractiveTwoStateItem drawer = GameRun.Find("MM_Drawer").GetComponent<InteractiveTwoStateItem>();
        Light lamp = GameRun.Find("MM_Lamp").GetComponent<Light>();

        GameRun.Tap("MM_Drawer");
        // Each tap flips the drawer between its OPEN and CLOSE animator states.
        Assert.Equal("OPEN", drawer.getCurrentAnimatorState());
        GameRun.Tap("MM_Drawer");
        Assert.Equal("CLOSE", drawer.getCurrentAnimatorState());
        GameRun.Tap("MM_Switch");
        Assert.True(lamp.enabled);
        GameRun.Tap("MM_Switch");
        Assert.False(lamp.enabled);
    }

    // An auto-hide dialogue outside the station turns the camera to look straight ahead: a unit rotation, not all zeros.
    [Fact]
    public void LookingUpStraightFacesTheCameraStraightAhead()
    {
        GameRun.Boot();
        Main.main_canvas.lookUPStraight();
        Assert.Equal(Quaternion.identity, GameObject.FindGameObjectWithTag("Canvas_Camera").transform.rotation);
    }

    [Fact]
    public void ADragOnTheRightHalfTurnsThePlayerAndOnTheLeftHalfMovesIt()
    {
        ToMap();
        EnterMaria();
        Transform player = Main.main_canvas.player.transform;
        // The settings button stands for a point on the right half of the screen and the tablet
        // button for one on the left.
        GameObject right = GameRun.Find("GUI Root/Hud/SettingsButton"), left = GameRun.Find("GUI Root/Hud/Tablet Button");

        // Dragging from right to left turns the player. The next drag, from left to right, has to
        // move it.
        EngineHost.Drag(right, left);
        GameRun.Wait(0.5f);
        Assert.NotEqual(0f, player.eulerAngles.y);

        Vector3 position = player.position;
        EngineHost.Drag(left, right);
        GameRun.Wait(0.5f);
        Assert.NotEqual(position, player.position);
    }

    // Touch look and touch walking driven straight: no view uses the two-axis look or SimpleControls.
    [Fact]
    public void TouchLookKeepsItsPitchAndTouchWalkingFollowsTheCameraWhileTheFingerIsHeld()
    {
        GameRun.Boot();
        Transform pad = new GameObject("Touch pad").AddComponent<Camera>().transform;
        GameObject At(float x, float y)
        {
            GameObject point = new GameObject("Point");
            point.transform.parent = pad;
            point.transform.position = new Vector3(x, y, 10f);   // x > 0 is the right half of the screen
            return point;
        }
        // One MouseLook keeps its default axes and the other turns only on X, so a horizontal drag
        // should leave both at the same yaw.
        MouseLook both = new GameObject("Look").AddComponent<MouseLook>(), yaw = new GameObject("Yaw").AddComponent<MouseLook>();
        yaw.axes = MouseLook.RotationAxes.MouseX;

        EngineHost.Drag(At(2f, 0f), At(9f, 0f));
        GameRun.Wait(0.5f);
        Assert.Equal(yaw.transform.eulerAngles.y, both.transform.eulerAngles.y, 2);
        // A vertical drag on the right half pitches the look without turning it upside down, so
        // its up vector still points upward.
        EngineHost.Drag(At(5f, -5f), At(5f, 5f));
        GameRun.Wait(0.5f);
        Assert.True((both.transform.rotation * Vector3.up).y > 0f);

        GameObject walker = new GameObject("Walker");
        walker.AddComponent<CharacterController>();
        walker.AddComponent<SimpleControls>();
        // With the camera turned 90 degrees about Y, walking forward means moving along +x while z
        // stays put.
        Main.main_canvas.camera.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        EngineHost.Drag(At(-5f, -2f), At(-5f, 3f), 30);
        GameRun.Wait(2f);
        Assert.True(walker.transform.position.x > 1f);
        Assert.Equal(0f, walker.transform.position.z, 2);
    }

    [Fact]
    public void TheExitWorksOnlyAfterEnteringAndLeadsBackToTheMap()
    {
        ToMap();
        GameRun.Tap("Maria's House Button");
        GameRun.Wait(3f);
        GameRun.Tap(Dialog);
        GameRun.Tap("MM_Exit");
        GameRun.Wait(2f);
        // Before entering, a tap on the exit does nothing and no tutorial line appears.
        Assert.False(GameRun.Shown("GUI Root/Tutorial"));
        GameRun.Tap("MM_Entry");
        GameRun.Wait(6f);

        // A tap on empty space after the click on the exit is no second click on it.
        int clicks = 0;
        GameRun.Find("MM_Exit").GetComponent<ExitItem>().addEventListener(INTERFACE_EVENT.CLICK.ToString(), (e, v) => clicks++);
        GameRun.Tap("MM_Exit");
        // A new, empty GameObject stands for empty space.
        EngineHost.Tap(new GameObject("Empty space"));
        GameRun.Wait(2f);
        Assert.Equal(1, clicks);
        Assert.Equal("Nothing more to do here for now.", GameRun.Text("GUI Root/Tutorial/Label"));
        GameRun.Tap(Dialog);
        GameRun.Wait(5f);

        Assert.True(GameRun.Shown("Map Screen"));
        // Leaving unloads the room, so there is no current scene and the entry door is gone.
        Assert.Null(Main.scene_manager.current_scene);
        Assert.Null(EngineHost.FindAny("MM_Entry"));
    }

    [Fact]
    public void AFoundClueStaysFoundOnTheNextStart()
    {
        ToMap();
        EnterMaria();
        FindClue("CL_Photo");

        GameRun.Boot(GameRun.Save);
        GameRun.Tap("Start Button");
        GameRun.Wait(3f);
        EnterMaria(false);

        Assert.False(GameRun.Shown("CL_Photo"));
        // After the restart the list is rebuilt from the unfound clues, so Letter moves up to the
        // first slot.
        Assert.Equal("Letter", GameRun.Text("GUI Root/Hud/Item List/Item 1"));
        Assert.Equal("", GameRun.Text("GUI Root/Hud/Item List/Item 2"));
    }

    [Fact]
    public void AnInteractiveItemsPlainAndDoorPartsForwardClicksAfterAClueOne()
    {
        GameRun.Boot();
        GameObject cabinet = new GameObject("Cabinet");
        // One part per tag (clue, untagged and door), each with a renderer.
        foreach (string tag in new[] { "Clue_Item", "Untagged", "Door_Item" })
        {
            GameObject part = new GameObject(tag);
            part.AddComponent<MeshRenderer>();
            part.tag = tag;
            part.transform.parent = cabinet.transform;
        }
        cabinet.AddComponent<InteractiveTwoStateItem>();
        // The short wait lets the new item set up its parts before they are inspected.
        GameRun.Wait(0.1f);

        Assert.Null(GameRun.Find("Cabinet/Clue_Item").GetComponent<AtomMouseClick>());
        Assert.NotNull(GameRun.Find("Cabinet/Untagged").GetComponent<AtomMouseClick>());
        Assert.NotNull(GameRun.Find("Cabinet/Door_Item").GetComponent<AtomMouseClick>());
    }

    [Fact]
    public void TheProximityCheckReportsEachObjectsOwnCloseness()
    {
        GameRun.Boot();
        Vector3 player = Main.main_canvas.getPlayerCurrentPostion();
        GameObject near = new GameObject("Near"), far = new GameObject("Far");
        near.transform.position = player;
        far.transform.position = new Vector3(player.x + 100f, player.y, player.z);
        // Near sits on the player, and far sits 100 units along x from it.
        ProximityManager sensor = new GameObject("Sensor").AddComponent<ProximityManager>();
        sensor.IGO_List.Add(near);
        sensor.IGO_List.Add(far);
        var reports = new System.Collections.Generic.List<string>();
        sensor.addEventListener("PROXIMITY_SENSOR", (e, v) => reports.Add(((GameObject)e.arguments["ITEM_GO"]).name + " " + e.arguments["IS_CLOSE"]));

        // Long enough for a pass of the sensor. Each object must be reported with its own result,
        // in list order.
        GameRun.Wait(1.5f);

        Assert.Equal(new[] { "Near True", "Far False" }, reports);
    }
}
