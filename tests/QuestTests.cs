/*
 * Tests the quest system two ways: against the shipped quest data, by entering the station and
 * following the tutorial, and against small packs that BootWith writes into a new save. Events
 * reach quests through the GUI manager's onLoadGuiInstance. Most asserts read states from the
 * saved quests.xml, so they check what persisted. Restarts on GameRun.Save check that progress,
 * acceptance and quest actions survive a reload.
 */
using System.IO;
using System.Xml;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject;
using Assets.Scripts.Com.Cyvalio.Game.QuestCore;
using Assets.Scripts.Cyvalio.Engine.Core.System.Command;
using UnityEngine;
using Xunit;

public class QuestTests
{

    /// <summary>
    /// Reads a quest's state from the saved file. For a quest id absent from the file,
    /// SelectSingleNode returns null and the attribute lookup throws.
    /// </summary>
    static string QuestState(string id)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(Path.Combine(GameRun.Save, "Users", "quests.xml"));
        return doc.SelectSingleNode("//quest[@id='" + id + "']").Attributes["state"].Value;
    }

    // Boots, then enters the police station the way the map does (a queued render command).
    static void EnterStation(string save = null)
    {
        GameRun.Boot(save);
        GameRun.Wait(1f);
        Main.game_data.RenderNewScene("police_station");
        GameRun.Wait(3f);
    }

    // The line showing in whichever dialogue box the game opened, and its Next button.
    internal static string Line()
    {
        // Either box can carry the next line, so callers need not know which one a step uses. The
        // dialogue screen is chosen whenever it is shown.
        return GameRun.Shown("Doilogue Screen") ? GameRun.Text("GUI Root/Doilogue Screen/Character Doilogue/Text") : GameRun.Text("GUI Root/Tutorial/Label");
    }

    static void Next()
    {
        GameRun.Tap(GameRun.Shown("Doilogue Screen") ? "GUI Root/Doilogue Screen/Next Button" : "GUI Root/Tutorial/Button");
        GameRun.Wait(3f);
    }

    /// <summary>
    /// No one has logged in, so the greeting carries the name Player. The three lines must appear
    /// in this order before the case paper is tapped.
    /// </summary>
    static void PickUpCaseFile()
    {
        Assert.Equal("The station is quiet this early.", Line());
        Next();
        Assert.Equal("Welcome, [99ff00]Player[-]. A woman was found dead at her home last night.", Line());
        Next();
        Assert.Equal("The case file is on the table. Pick it up.", Line());
        Next();
        GameRun.Tap("PL_CasePaper");
        GameRun.Wait(2f);
    }

    [Fact]
    public void EnteringTheStationRunsTheFirstQuests()
    {
        EnterStation();
        PickUpCaseFile();

        Assert.True(GameRun.Shown("Case Paper"));
        Assert.Equal("QUEST_COMPLETED", QuestState("4"));
        Assert.Equal("IN_PROGRESS", QuestState("5"));
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void TheArrowPointsAtTheCaseFileOnScreen()
    {
        EnterStation();
        for (int i = 0; i < 3; i++) Next();

        // The case file's arrow sits 400 to its left (Scene.getGameObjectPosition), bouncing 20 to the right.
        Vector3 paper = Main.main_canvas.camera.WorldToScreenPoint(GameRun.Find("PL_CasePaper").transform.position);
        // The arrow is drawn by the GUI camera and the paper by the main canvas camera, so both
        // are converted to screen points before they are compared.
        Vector3 arrow = GameRun.Find("GUI Root/Camera").GetComponent<Camera>().WorldToScreenPoint(GameRun.Find("TutorialArrow").transform.position);
        // The window allows 20 of bounce plus 1 of slack on each side. With the paper at x 800,
        // the arrow may sit anywhere from x 399 to 421.
        Assert.InRange(arrow.x - (paper.x - 400), -1f, 21f);
        Assert.InRange(arrow.y - paper.y, -1f, 1f);
    }

    [Fact]
    public void CompletedQuestsStayCompletedAfterARestart()
    {
        EnterStation();
        PickUpCaseFile();

        EnterStation(GameRun.Save);
        Assert.False(GameRun.Shown("Tutorial"));
        // A completed quest is not loaded again, so the manager has no quest 4 after the restart.
        Assert.Null(GameMain.quest_manager.findQuestId("4"));
        Assert.Equal(QUEST_STATE.IN_PROGRESS, GameMain.quest_manager.findQuestId("5").current_state);
        Assert.Equal("QUEST_COMPLETED", QuestState("4"));
        Assert.Equal("", GameRun.Errors());
    }

    /// <summary>
    /// Quest 20 opens on event GO and needs tasks A and B, whose event names are written once in
    /// upper case and once in lower case. Finishing it unlocks room 3 and sets clue 21's analyze
    /// state. Its completion starts quest 21, which carries DO_NOT_SELF_COMPLETE.
    /// </summary>
    const string Pack = @"<root>
  <quest_entry id=""1"" label=""entry""><actions><action command=""START_QUEST_PACK"" id=""1""/></actions></quest_entry>
  <quest_pack id=""1"">
    <quest id=""20"" label=""two tasks"">
      <triggers><trigger event=""on_event_complete"" instance=""GO""/></triggers>
      <tasks><task event=""ON_EVENT_COMPLETE"" instance=""A""/><task event=""on_event_complete"" instance=""B""/></tasks>
      <actions><action command=""UNLOCK_LOCATION"" room_id=""3""/><action command=""SET_ANALYZE_STATE"" clue_item_id=""21"" analyze_state=""1""/></actions>
    </quest>
    <quest id=""21"" label=""after""><triggers><trigger event=""ON_QUEST_COMPLETE"" id=""20""/></triggers>
      <actions><action command=""SET_NEXT_TUTORIAL_LOCATION"" instance=""X""/><action command=""DO_NOT_SELF_COMPLETE""/></actions></quest>
  </quest_pack>
</root>";

    static void BootWith(string quests, string clues = null)
    {
        // A new GUID directory per call keeps each test's save apart. It is not removed
        // afterwards.
        string save = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(save, "Users"));
        File.WriteAllText(Path.Combine(save, "Users", "quests.xml"), quests);
        if (clues != null) File.WriteAllText(Path.Combine(save, "Users", "clues.xml"), clues);
        GameRun.Boot(save);
        GameRun.Wait(1f);
    }

    static void Event(string instance) { Main.gui_manager.onLoadGuiInstance(instance); GameRun.Wait(0.2f); }

    [Fact]
    public void ATriggerOpensTheQuestAndItsTasksCompleteItAcrossARestart()
    {
        BootWith(Pack);
        // Task A fires before the trigger, so the quest is only STARTED, and A does not count
        // until GO accepts it.
        Event("A");
        Assert.Equal("STARTED", QuestState("20"));
        Event("GO");
        Event("A");
        Assert.Equal("IN_PROGRESS", QuestState("20"));

        // Progress on A has to survive the restart for B alone to finish the quest.
        GameRun.Boot(GameRun.Save);
        GameRun.Wait(1f);
        Event("B");

        Assert.Equal("QUEST_COMPLETED", QuestState("20"));
        Assert.Equal("STARTED", QuestState("21"));
        Assert.Equal("X", GameMain.player_data.next_tutorial_location);
        Assert.True(GameMain.player_data.unlocked_location_id.ContainsKey("3"));
        // A second restart checks that quest 20's clue action was saved, not only applied in
        // memory.
        GameRun.Boot(GameRun.Save);
        GameRun.Wait(1f);
        Clue clue = GameMain.clue_manager.getClue("21");
        Assert.Equal(ANALYZE_STATE.PRINTING_CLUE, clue.config.state);
        Assert.Equal("1", clue.config.analyzed_state);
        Assert.Contains("21", GameMain.player_data.clue_print_order);
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void ARoomTriggerAcceptsTheQuestOnlyOnce()
    {
        // The trigger becomes entering room 1, and the station is rendered twice. B alone still
        // finishing the quest shows that the second entry kept task A as done.
        BootWith(Pack.Replace(@"<trigger event=""on_event_complete"" instance=""GO""/>", @"<trigger event=""ON_ENTERED_ROOM"" room_id=""1""/>"));
        Main.game_data.RenderNewScene("police_station");
        GameRun.Wait(3f);
        Event("A");
        Main.game_data.RenderNewScene("police_station");
        GameRun.Wait(3f);
        Event("B");

        Assert.Equal("QUEST_COMPLETED", QuestState("20"));
        Assert.Equal("", GameRun.Errors());
    }

    static string Quests(string quests)
    {
        return "<root><quest_entry id=\"1\" label=\"entry\"><actions><action command=\"START_QUEST_PACK\" id=\"1\"/></actions></quest_entry><quest_pack id=\"1\">" + quests + "</quest_pack></root>";
    }

    static string Quest(string id, string trigger, string tasks, string actions = "")
    {
        return "<quest id=\"" + id + "\" label=\"q\"><triggers>" + trigger + "</triggers><tasks>" + tasks + "</tasks><actions>" + actions + "</actions></quest>";
    }

    static string On(string instance, string kind = "trigger") { return "<" + kind + " event=\"ON_EVENT_COMPLETE\" instance=\"" + instance + "\"/>"; }

    [Fact]
    public void AnAcceptedQuestIgnoresItsOtherTriggerAndCountsOnlyOpenTasks()
    {
        // Quest 20 can open on GO or on quest 22 completing. Quest 22 opens on C and has no tasks.
        BootWith(Quests(Quest("20", On("GO") + @"<trigger event=""ON_QUEST_COMPLETE"" id=""22""/>", On("A", "task") + On("B", "task"))
            + Quest("22", On("C"), "")));
        Quest quest = GameMain.quest_manager.findQuestId("20");
        Event("GO");
        Event("A");
        System.Collections.Generic.List<object> states = new System.Collections.Generic.List<object>();
        quest.addEventListener(QUEST_EVENT.STATE_CHANGED.ToString(), (e, v) => states.Add(e.arguments["state"]));
        Event("C");
        Assert.Empty(states);

        // After the recheck, B alone completes the quest because A was already done.
        quest.recheckTasks();
        Event("B");
        Assert.Equal("QUEST_COMPLETED", QuestState("20"));
    }

    [Fact]
    public void AFreedSlotGoesToAWaitingQuestAndALeftLockDoesNotFreezeTheGame()
    {
        // Quest 38 stands apart on GO2. Six quests, 30 to 35, all open on GO. Quest 37 opens when
        // 31 completes and has an action with no instance.
        string quests = Quest("38", On("GO2"), On("D", "task"));
        for (int i = 0; i < 6; i++) quests += Quest("3" + i, On("GO"), On("T" + i, "task"));
        BootWith(Quests(quests + Quest("37", @"<trigger event=""ON_QUEST_COMPLETE"" id=""31""/>", "", @"<action command=""SET_NEXT_TUTORIAL_LOCATION""/>")));
        for (int i = 1; i < 5; i++) GameMain.quest_manager.findQuestId("3" + i).config.index = i;
        Event("GO");
        Event("T0");
        // T0 completes quest 30. findQuest returning the same object as findQuestId for 35 is the
        // sign that 35 took the freed slot.
        Assert.Same(GameMain.quest_manager.findQuestId("35"), GameMain.quest_manager.findQuest("35"));

        // Quest 37's action lacks its instance and throws while quest 31 completes.
        Assert.ThrowsAny<System.Exception>(() => Main.gui_manager.onLoadGuiInstance("T1"));
        // Runs on a worker with a ten-second limit, so a lock still held after the throw fails the
        // test instead of hanging it.
        Assert.True(System.Threading.Tasks.Task.Run(() => Event("GO2")).Wait(10000));
        Event("D");
        Assert.Equal("QUEST_COMPLETED", QuestState("38"));
    }

    [Fact]
    public void UnlockedLocationsStartTheQuestAndCompleteItsTask()
    {
        BootWith(Quests(Quest("20", @"<trigger event=""ON_LOCATION_UNLOCKED"" room_id=""4""/>", @"<task event=""ON_LOCATION_UNLOCKED"" room_id=""5""/>")));
        GameMain.player_data.unlockLocationOnMap("4");
        Assert.Equal("IN_PROGRESS", QuestState("20"));
        GameMain.player_data.unlockLocationOnMap("5");
        Assert.Equal("QUEST_COMPLETED", QuestState("20"));
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void ClickAndRoomTasksHeedTheirOwnItemAndRoom()
    {
        string quests = File.ReadAllText(Path.Combine(GameRun.Root, "src", "Resources", "quests.xml"));
        string clues = File.ReadAllText(Path.Combine(GameRun.Root, "src", "Resources", "clues.xml"));
        // The case-paper click task becomes a click on PL_Exit, and quest 99 gets a task for room
        // 2. Clue char_100 starts at NONE instead of printed.
        BootWith(quests.Replace(@"<task event=""ON_CLICK"" instance=""PL_CasePaper""/>", @"<task event=""ON_CLICK"" instance=""PL_Exit""/>")
                .Replace("</quest_pack>", Quest("99", "", @"<task event=""ENTERED_ROOM"" room_id=""2""/>") + "</quest_pack>"),
            clues.Replace(@"char_100"" category=""SUSPECT_AND_VICTIM"" state=""CLUE_PRINTED", @"char_100"" category=""SUSPECT_AND_VICTIM"" state=""NONE"));
        Main.game_data.RenderNewScene("police_station");
        GameRun.Wait(3f);
        Assert.Equal(ANALYZE_STATE.NONE, GameMain.clue_manager.getClue("100").config.state);

        PickUpCaseFile();
        // Clicking the case paper no longer matches quest 4's task, so the quest stays open.
        Assert.Equal("IN_PROGRESS", QuestState("4"));
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void CommandsRunOnePerFrameAndAFailingOneIsRetried()
    {
        GameRun.Boot();
        Main.command_manager.Enqueue(CommandFactory.generateCommand(COMMAND.DELETE_SCENE, "police_station"));
        Main.game_data.RenderNewScene("police_station");
        string[] rooms = new string[3];
        for (int i = 0; i < 3; i++)
        {
            EngineHost.RunFrame(GameRun.Frame);
            rooms[i] = Main.scene_manager.current_scene?.instance_name;
        }

        // The delete runs first with no scene to remove, and the render then shows the station.
        // The delete, retried on the third frame, removes it.
        Assert.Equal(new string[] { null, "police_station", null }, rooms);
    }
}
