/*
 * xUnit tests that drive the police station's analyzer, notice board and warrant, plus a 2D lab
 * assembled by hand, through GameRun's boot, tap, find and wait calls and EngineHost's drag and
 * background time. They then read clue, quest and warrant states back from the game's managers.
 * Every test begins with AtTheBoard, which boots the game and seeds GameMain.player_data, the
 * scene cache and the quest manager: static state that all later taps and asserts read.
 * GameRun.Wait and EngineHost.Background both advance the 900 s timers of the photo and the
 * warrant. Most tests end by asserting that GameRun.Errors() is empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Assets.Scripts.Com.Cyvalio.Game.Core;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject;
using Assets.Scripts.Com.Cyvalio.Game.Data.PlayerObjects;
using Assets.Scripts.Com.Cyvalio.Game.QuestCore;
using UnityEngine;
using Xunit;

// The police station's analyzer, notice board and warrant. Each test starts as a player back from Maria's house
// (torn photo, letter and forensic items in hand, station in ANALYZE, the photo's quest running: set through the
// game's own calls), then Start, the map's police station and a tap on the board.
public class AnalysisTests
{
    /// <summary>
    /// Paths of the analyzer's two buttons, shared by the taps and by Enabled.
    /// </summary>
    const string Analyze = "GUI Root/Analyzer/Analyze Button", Print = "GUI Root/Analyzer/Print Button";

    /// <summary>
    /// suspect goes straight into suspect_guilty_id, gloves false empties item 5, questDone names
    /// the quest marked complete, and save is a folder to boot from. Boot must come first, because
    /// every object touched afterwards belongs to the freshly booted game.
    /// </summary>
    static void AtTheBoard(string suspect = "NONE", bool gloves = true, string questDone = "9", string save = null)
    {
        GameRun.Boot(save);
        Player p = GameMain.player_data;
        p.saveloginComplete("1"); p.saveBackStoryComplete("1"); p.saveLoadingComplete("1");
        p.unlockLocationOnMap("2"); p.addLocationInorder(2);
        // Items 21 and 22 are the clues later analyzed as the torn photo (PhotoState reads clue
        // 21) and the letter (clue 22).
        p.player_inventory.addItemToUserInventory("21"); p.player_inventory.addItemToUserInventory("22");
        // Removing two of item 5 leaves zero, which the locked-Analyze test reads as "0 /1".
        if (!gloves) p.player_inventory.removeItemFromInventory("5", 2);   // a new profile holds two of each
        SceneConfig station = GameMain.game_resource_cache.room_scene_cache["1"];
        station.state = "ANALYZE";
        // The station's new ANALYZE state is stored through the scene manager, not only on the
        // cached SceneConfig.
        Main.scene_manager.setSceneStatusInXml(station);
        p.suspect_guilty_id = suspect;
        // With the default quest "9" and suspect NONE the board tap opens the notice board. With
        // quest "21" the warrant opens and suspect_guilty_id reads "102" even though suspect stays
        // NONE.
        GameMain.quest_manager.findQuestId(questDone).setState(QUEST_STATE.QUEST_COMPLETED);
        ToTheBoard();
    }

    /// <summary>
    /// The waits (3 s, 10 s, 3 s) give each screen time to come up before the next tap. It is also
    /// used alone after a reboot from a save, since the save already holds the seeded state.
    /// </summary>
    static void ToTheBoard()
    {
        GameRun.Tap("Start Button");
        GameRun.Wait(3f);
        GameRun.Tap("Police Station Button");
        GameRun.Wait(10f);
        GameRun.Tap("PL_Board 1");
        GameRun.Wait(3f);
    }

    static void OpenAnalyzer() { GameRun.Tap("GUI Root/Lever/Analyzer Button"); GameRun.Wait(3f); }

    /// <summary>
    /// Analyze acts on whichever clue the analyzer shows first, which is the torn photo in these
    /// setups.
    /// </summary>
    static void StartAnalysis() { OpenAnalyzer(); GameRun.Tap(Analyze); }

    /// <summary>
    /// Reads requirement "1" of clue 21 as a string such as ANALYZING_IN_PROCESS or CLUE_ANALYZED.
    /// The ring test renames that requirement to "2", so it reads the dictionary directly instead.
    /// </summary>
    static string PhotoState() { return GameMain.clue_manager.getClue("21").config.required_items_to_analyze["1"].clue_state; }

    static bool Enabled(string button) { return GameRun.Find(button).GetComponent<UIButton>().isEnabled; }


    /// <summary>
    /// The one-second wait lets the drop land before Generate is tapped. The state is read at once,
    /// so a fresh warrant returns WARRANT_IN_PROCESS and the verdict only appears after the timer.
    /// </summary>
    static WARRANT_STATE Warrant(string suspect)
    {
        EngineHost.Drag(GameRun.Find("GUI Root/Warrant/" + suspect), GameRun.Find("GUI Root/Warrant/Selected Suspect"));
        GameRun.Wait(1f);
        GameRun.Tap("GUI Root/Warrant/Generate Button");
        return GameMain.clue_manager.getClue(suspect).config.warrant_state;
    }

    [Fact]
    public void AnalyzingAClueTakesFifteenMinutesAndThenItCanBePrinted()
    {
        AtTheBoard();
        OpenAnalyzer();
        Assert.True(GameRun.Shown("Analyzer"));
        Assert.Equal("Torn photo", GameRun.Text("GUI Root/Analyzer/Clue Name"));
        Assert.True(Enabled(Analyze));
        Assert.False(Enabled(Print));

        GameRun.Tap(Analyze);
        Assert.Contains("Notification in 900s: Crime Mystery And The Adventures - Torn photo has been analysed", GameRun.Log);
        // The analysis uses one of item 1: a new profile holds two, so 2 − 1 = 1 remains.
        Assert.Equal(1u, GameMain.player_data.player_inventory.getInventoryItem("1").count);
        // 890 s is still short of the 900 s timer; the further 15 s bring it to 905 s, past the
        // end.
        GameRun.Wait(890f);
        Assert.Equal("ANALYZING_IN_PROCESS", PhotoState());
        Assert.False(Enabled(Print));

        GameRun.Wait(15f);
        Assert.Equal("CLUE_ANALYZED", PhotoState());
        Assert.True(Enabled(Print));
        Assert.StartsWith("Part of a face", GameRun.Text("GUI Root/Analyzer/Result Description"));
        Assert.Equal("", GameRun.Errors());
    }

    /// <summary>
    /// 905 s passes the photo's 900 s analysis. The last 30 s let the print finish, and the notice
    /// board is left showing.
    /// </summary>
    static void PrintThePhoto()
    {
        StartAnalysis();
        GameRun.Wait(905f);
        GameRun.Tap(Print);
        GameRun.Wait(30f);
    }

    [Fact]
    public void PrintingPinsTheClueOnBothNoticeBoardsAndItZooms()
    {
        AtTheBoard();
        PrintThePhoto();

        Assert.Equal(ANALYZE_STATE.CLUE_PRINTED, GameMain.clue_manager.getClue("21").config.state);
        Assert.True(GameRun.Shown("Notice Board"));
        GameObject pinned = GameRun.Find("GUI Root/Notice Board/ma21");
        Assert.True(pinned.activeInHierarchy);
        Assert.NotEqual(Color.clear, pinned.GetComponent<UISprite>().color);
        // Kept so the second tap can be checked against the clue's place on the board: the first
        // tap zooms it to (0, 80, 0), the second sends it back.
        Vector3 onBoard = pinned.transform.localPosition;

        GameRun.Tap("GUI Root/Notice Board/ma21");
        GameRun.Wait(2f);
        Assert.True((pinned.transform.localPosition - new Vector3(0, 80, 0)).magnitude < 0.1f);
        GameRun.Tap("GUI Root/Notice Board/ma21");
        GameRun.Wait(2f);
        Assert.True((pinned.transform.localPosition - onBoard).magnitude < 0.1f);

        GameRun.Tap("GUI Root/Lever/3D Cube Button");
        GameRun.Wait(5f);
        Assert.False(GameRun.Shown("Notice Board"));
        Assert.True(GameRun.Shown("ma_ph_13D"));
        GameRun.Find("NoticeBoard3D").GetComponent<NoticeBoard3D>().ShowClues();   // shown again: each clue keeps its one photo
        // Neither name exists after the second ShowClues, so showing the cube again adds no
        // further photos.
        Assert.Null(EngineHost.FindAny("ma_ph_23D"));
        Assert.Null(EngineHost.FindAny("char_ph_23D"));
        Assert.Equal("", GameRun.Errors());
    }

    /// <summary>
    /// Leaves for the analyzer 1.5 s into the print and comes back to the board.
    /// </summary>
    [Fact]
    public void LeavingForTheAnalyzerAsAPrintStartsPrintsTheClueOnceOnReturn()
    {
        AtTheBoard();
        StartAnalysis();
        GameRun.Wait(905f);
        GameRun.Tap(Print);
        GameRun.Wait(1.5f);
        GameRun.Tap("GUI Root/Lever/Analyzer Button");
        GameRun.Wait(1.2f);
        GameRun.Tap("GUI Root/Lever/Notice Board Button");
        GameRun.Wait(30f);
        // The log lines are counted after 30 s and again after another 30 s. An equal count means
        // the queued print ran no second time.
        int prints = GameRun.Log.FindAll(l => l.Contains("ON PrintClueFromQueue DISABLING")).Count;
        GameRun.Wait(30f);

        Assert.Equal(prints, GameRun.Log.FindAll(l => l.Contains("ON PrintClueFromQueue DISABLING")).Count);
        Assert.Equal(ANALYZE_STATE.CLUE_PRINTED, GameMain.clue_manager.getClue("21").config.state);
        // The board's dark backdrop is off again once the single print has finished.
        Assert.False(GameRun.Find("GUI Root/Notice Board").GetComponent<NoticeBoard>().blackBG.activeSelf);
        Assert.Equal("", GameRun.Errors());
    }

    /// <summary>
    /// The same suspect_guilty_id "102" is used in both cases: a warrant for 102 comes back guilty,
    /// one for 103 invalid.
    /// </summary>
    [Theory]
    [InlineData("102", WARRANT_STATE.SUSPECT_GUILTY, "GUI Root/Warrant/Guilty")]
    [InlineData("103", WARRANT_STATE.SUSPECT_INVALID, "GUI Root/Warrant/Invalid")]
    public void TheWarrantGivesItsVerdictWhenItsTimerRunsOut(string suspect, WARRANT_STATE verdict, string shown)
    {
        AtTheBoard(suspect: "102");
        Assert.True(GameRun.Shown("Warrant"));

        Assert.Equal(WARRANT_STATE.WARRANT_IN_PROCESS, Warrant(suspect));
        // 890 s in the background plus 5 s of play is 895 s, still running; 10 s more makes 905 s,
        // and the verdict is in.
        EngineHost.Background(890f);
        GameRun.Wait(5f);
        Assert.Equal(WARRANT_STATE.WARRANT_IN_PROCESS, GameMain.clue_manager.getClue(suspect).config.warrant_state);
        GameRun.Wait(10f);
        Assert.Equal(verdict, GameMain.clue_manager.getClue(suspect).config.warrant_state);
        Assert.True(GameRun.Find(shown).activeSelf);
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void TimeInTheBackgroundCountsTowardsTheAnalysis()
    {
        AtTheBoard();
        StartAnalysis();
        // After 600 s away plus 1 s, 299 s remain, shown as 04:59. The pattern also accepts 05:00
        // to 04:50 to allow for when the label last ticked.
        EngineHost.Background(600f);
        GameRun.Wait(1f);
        Assert.Equal("ANALYZING_IN_PROCESS", PhotoState());
        Assert.Matches("^0(5:00|4:5[0-9])$", GameRun.Text("Timers/Timer 1/Time"));

        // 601 + 300 + 1 = 902 s, past the 900 s timer.
        EngineHost.Background(300f);
        GameRun.Wait(1f);
        Assert.Equal("CLUE_ANALYZED", PhotoState());
        Assert.Equal("", GameRun.Errors());
    }

    /// <summary>
    /// Dismisses the tutorial that follows the photo, then selects the letter, panel entry 2. 32 s
    /// (30 s in the background plus 2 s) is enough for the letter's analysis, as its own test shows
    /// by Print turning enabled.
    /// </summary>
    static void PrintTheLetter()
    {
        PrintThePhoto();
        GameRun.Tap("GUI Root/Tutorial/Button");   // the chief's word on the photo
        OpenAnalyzer();
        GameRun.Tap("GUI Root/Analyzer/Left Panel/2");
        GameRun.Tap(Analyze);
        EngineHost.Background(30f);
        GameRun.Wait(2f);
        GameRun.Tap(Print);
        GameRun.Wait(30f);
    }

    [Fact]
    public void TheLetterIsAnalyzedWithItsToolsNamedAndPrinted()
    {
        AtTheBoard();
        PrintThePhoto();
        GameRun.Tap("GUI Root/Tutorial/Button");
        OpenAnalyzer();
        GameRun.Tap("GUI Root/Analyzer/Left Panel/2");
        Assert.Equal("Letter", GameRun.Text("GUI Root/Analyzer/Clue Name"));
        Assert.True(Enabled(Analyze));
        UILabel tool = GameRun.Find("GUI Root/Analyzer/Required Items/Item 3/Label").GetComponent<UILabel>();
        // A tool's name label stays hidden until its slot is tapped.
        Assert.False(tool.enabled);
        GameRun.Tap("GUI Root/Analyzer/Required Items/Item 3");
        Assert.True(tool.enabled);
        Assert.Equal("Beaker", tool.text);

        GameRun.Tap(Analyze);
        EngineHost.Background(30f);
        GameRun.Wait(2f);
        Assert.True(Enabled(Print));
        GameRun.Tap(Print);
        GameRun.Wait(30f);
        Assert.Equal(ANALYZE_STATE.CLUE_PRINTED, GameMain.clue_manager.getClue("22").config.state);
        Assert.True(GameRun.Shown("GUI Root/Notice Board/ma22"));
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void ThePrintedPhotoAndLetterAreMatchedOnTheBoardInTheirOwnSlots()
    {
        AtTheBoard();
        PrintTheLetter();

        Assert.Equal(MATCH_STATE.COMPLETE, GameMain.clue_manager.getClue("21").config.match_state);
        Assert.Equal(MATCH_STATE.COMPLETE, GameMain.clue_manager.getClue("22").config.match_state);
        // The two clues sit 288 units apart on one row, each in its own slot.
        Assert.True((GameRun.Find("GUI Root/Notice Board/ma21").transform.localPosition - new Vector3(-672, -216, 0)).magnitude < 0.1f);   // ma_ph_1
        Assert.True((GameRun.Find("GUI Root/Notice Board/ma22").transform.localPosition - new Vector3(-384, -216, 0)).magnitude < 0.1f);   // ma_ph_2
        Assert.Equal("50%", GameRun.Text("GUI Root/Notice Board/Progress Text"));   // two of the four Maria and Dante clues printed
        Assert.Contains(GameRun.Find("GUI Root/Notice Board").GetComponentsInChildren<UILabel>(), l => l.text == "Maria's House");
        Assert.Equal("The photo and the letter point to the same man. Dante's shop is open on the map.", GameRun.Text("GUI Root/Tutorial/Label"));
        Assert.Equal("", GameRun.Errors());
    }

    // Back at the station after the school (quest 21 done), the board's zoom issues the warrant.
    [Fact]
    public void BackAtTheBoardAfterTheLastLocationTheWarrantIsIssuedAndTheJailedSuspectEndsTheGame()
    {
        // The warrant-final test below runs 900 s in the background plus 20 s, which ends the
        // warrant. The end screen's No button then returns to the main menu. Both the saved
        // suspect and clue 102's warrant state read as reset.
        AtTheBoard(questDone: "21");
        Assert.True(GameRun.Shown("Warrant"));
        Assert.Equal("102", GameMain.player_data.suspect_guilty_id);

        Warrant("102");
        EngineHost.Background(900f);
        GameRun.Wait(20f);
        Assert.False(GameRun.Shown("Warrant"));
        Assert.True(GameRun.Shown("GUI Root/End Animation/Solved Text"));
        GameRun.Tap("GUI Root/End Animation/No Button");
        GameRun.Wait(10f);

        Assert.True(GameRun.Shown("Main Menu Screen"));
        Assert.Equal("NONE", GameMain.player_data.suspect_guilty_id);   // read from a new save
        Assert.Equal(WARRANT_STATE.NONE, GameMain.clue_manager.getClue("102").config.warrant_state);
        Assert.Equal("", GameRun.Errors());
    }

    /// <summary>
    /// With no gloves in hand, the photo's one required glove cannot be met, so its slot shows "0
    /// /1" and Analyze stays disabled.
    /// </summary>
    [Fact]
    public void AnalyzeStaysLockedWhileAForensicItemIsMissing()
    {
        AtTheBoard(gloves: false);
        OpenAnalyzer();
        Assert.Equal("0 /1", GameRun.Text("GUI Root/Analyzer/Required Items/Item 5/Count"));
        Assert.False(Enabled(Analyze));
    }

    /// <summary>
    /// Counting the two 3 s waits, 300 + 3 + 3 + 585 = 891 s is still under 900 s; the next 15 s
    /// make 906 s. The analyzer, reopened, then shows itself with Print enabled. While the analysis
    /// runs, Analyze stays disabled.
    /// </summary>
    [Fact]
    public void LeavingTheAnalyzerMidwayKeepsTheCountdown()
    {
        AtTheBoard();
        StartAnalysis();
        GameRun.Wait(300f);
        GameRun.Tap("GUI Root/Lever/Notice Board Button");
        GameRun.Wait(3f);
        Assert.False(GameRun.Shown("Analyzer"));
        Assert.True(GameRun.Shown("GUI Root/Lever/Analyzer Button"));
        OpenAnalyzer();
        Assert.False(Enabled(Analyze));
        GameRun.Wait(585f);
        Assert.Equal("ANALYZING_IN_PROCESS", PhotoState());
        GameRun.Wait(15f);
        Assert.Equal("CLUE_ANALYZED", PhotoState());
        Assert.True(GameRun.Shown("Analyzer"));
        Assert.True(Enabled(Print));
        Assert.Equal("", GameRun.Errors());
    }

    /// <summary>
    /// Calls the GUI manager directly with the arguments a quest action would pass. Matching
    /// shrinks the photo to 0.8 until the resume call, which completes clue 100's match and sends
    /// the photo back to its place.
    /// </summary>
    [Fact]
    public void MatchedCluesZoomTogetherAndGoBackToTheBoard()
    {
        AtTheBoard();
        PrintThePhoto();
        GameObject photo = GameRun.Find("GUI Root/Notice Board/ma21");
        Vector3 onBoard = photo.transform.localPosition;

        Main.gui_manager.onInvokeShowCluesMatchedUI("21", "1", "100", "1");   // the quest action MATCH_CLUES
        GameRun.Wait(5f);
        Assert.Equal(MATCH_STATE.MATCHING_IN_PROCESS, GameMain.clue_manager.getClue("100").config.match_state);
        Assert.Equal(new Vector3(0.8f, 0.8f, 0.8f), photo.transform.localScale);

        Main.gui_manager.onInvokeResumeClueMatchAnim();   // the quest action RESUME_CLUE_END_ANIMATION
        GameRun.Wait(5f);
        Assert.Equal(MATCH_STATE.COMPLETE, GameMain.clue_manager.getClue("100").config.match_state);
        Assert.True((photo.transform.localPosition - onBoard).magnitude < 0.1f);
        Assert.True(Enabled("GUI Root/Lever/3D Cube Button"));
        Assert.Equal("", GameRun.Errors());
    }

    /// <summary>
    /// The warrant picks 103 while the guilty suspect is 102, so the verdict is invalid, and 102's
    /// card stops taking drags. Reset hides the verdict and locks 103's card instead.
    /// </summary>
    [Fact]
    public void AfterAnInvalidVerdictResetLetsThePlayerPickAgainAndTheWarrantOutlivesARestart()
    {
        AtTheBoard(suspect: "102");
        Warrant("103");
        EngineHost.Background(900f);
        GameRun.Wait(2f);
        Assert.False(GameRun.Find("GUI Root/Warrant/102").GetComponent<BoxCollider>().enabled);

        GameRun.Tap("GUI Root/Warrant/Reset Button");
        Assert.False(GameRun.Shown("GUI Root/Warrant/Invalid"));
        Assert.False(GameRun.Find("GUI Root/Warrant/103").GetComponent<BoxCollider>().enabled);
        Assert.Equal(WARRANT_STATE.WARRANT_IN_PROCESS, Warrant("102"));
        GameRun.Wait(30f);

        // Reboots from the same save folder and skips AtTheBoard, since the save holds the state.
        // About 30 s before and 16 s after the reboot leave roughly 854 s, which reads as "14:".
        GameRun.Boot(GameRun.Save);
        ToTheBoard();
        Assert.True(GameRun.Find("GUI Root/Warrant/103/invalid").GetComponent<UISprite>().enabled);
        Assert.False(GameRun.Shown("GUI Root/Warrant/Generate Button"));
        Assert.StartsWith("14:", GameRun.Text("GUI Root/Warrant/Timer/Time"));
        EngineHost.Background(900f);
        GameRun.Wait(2f);
        Assert.Equal(WARRANT_STATE.SUSPECT_GUILTY, GameMain.clue_manager.getClue("102").config.warrant_state);
        Assert.Equal("", GameRun.Errors());
    }

    // A save whose clue data differs from the shipped file in one clue: the first boot writes the profile, then the
    // first `from` after that clue's tag is changed.
    static string SaveWithClue(string id, string from, string to)
    {
        // Boots once so the profile is written, then edits the first clues.xml found anywhere
        // under the save folder. If no tag for the id exists, at is −1 and Substring throws.
        GameRun.Boot();
        string file = Directory.GetFiles(GameRun.Save, "clues.xml", SearchOption.AllDirectories)[0];
        string xml = File.ReadAllText(file);
        int at = xml.IndexOf("<clue id=\"" + id + "\"");
        // Regex.Escape makes from a literal. The count of 1 replaces only its first match at or
        // after the clue's tag, so earlier clues keep their text. For example,
        // required_items_to_analyze id="1" becomes id="2" in clue 21 alone.
        File.WriteAllText(file, xml.Substring(0, at) + new Regex(Regex.Escape(from)).Replace(xml.Substring(at), to, 1));
        return GameRun.Save;
    }

    [Fact]
    public void ARingRestoredOnReopeningFinishesTheRequirementItWasStartedFor()
    {
        AtTheBoard(save: SaveWithClue("21", "required_items_to_analyze id=\"1\"", "required_items_to_analyze id=\"2\""));
        StartAnalysis();
        GameRun.Wait(10f);
        // After 10 s, reselecting the photo redraws its ring, which must still finish requirement
        // "2" when the 900 s run out in the background.
        GameRun.Tap("GUI Root/Analyzer/Left Panel/1");   // the photo drawn again restores its ring
        EngineHost.Background(900f);
        GameRun.Wait(2f);
        Assert.Equal("CLUE_ANALYZED", GameMain.clue_manager.getClue("21").config.required_items_to_analyze["2"].clue_state);
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void SteppingToDantesShopLeavesNoCompletedLabelOnAnUnusedClueButton()
    {
        AtTheBoard();
        Player p = GameMain.player_data;
        // Unlocking location 3 and adding items 41 and 42 gives the Right arrow a second location
        // whose first clue is the Receipt. Its third button has no clue, and its Completed label
        // must read empty.
        p.unlockLocationOnMap("3"); p.addLocationInorder(3);
        p.player_inventory.addItemToUserInventory("41"); p.player_inventory.addItemToUserInventory("42");
        OpenAnalyzer();
        GameRun.Tap("GUI Root/Analyzer/Left Panel/location/Right");
        Assert.Equal("Dante's Shop", GameRun.Text("GUI Root/Analyzer/Left Panel/location"));
        Assert.Equal("Receipt", GameRun.Text("GUI Root/Analyzer/Clue Name"));
        Assert.Equal("", GameRun.Text("GUI Root/Analyzer/Left Panel/3/Frame/Completed/Text"));
        Assert.Equal("", GameRun.Errors());
    }

    // The 2D lab is in no view: it is put together here as its inspector joins it, with six clue thumbs shared by
    // the screen and its left panel, five supply slots, the scene's rings, and the Analyzer screen's Analyze and
    // Print buttons (those CaseFilesGUI binds).
    static Analyzer2D Lab2D(params string[] entered)
    {
        // Each name is saved as an entered location, which the 2D panel pages through; the panel
        // test enters five.
        foreach (string loc in entered) GameMain.player_data.saveLocationState(loc, new LocationConfig("0", "ENTERED_ROOM", loc));
        GameObject screen = new GameObject("Analyzer2D169");
        // The screen stays inactive while its fields and children are filled. It is switched on
        // only once every reference is set, then given 0.2 s to start.
        screen.SetActive(false);
        screen.transform.parent = GameRun.Find("GUI Root").transform;
        Analyzer2D lab = screen.AddComponent<Analyzer2D>();
        lab.AnalyzeButton = GameRun.Find(Analyze); lab.PrintButton = GameRun.Find(Print);
        lab.Result = Part(screen, "Result").AddComponent<UISprite>();
        lab.ResultAnimation = Part(screen, "Scan");
        lab.ResultAnimation.AddComponent<UISprite>(); lab.ResultAnimation.AddComponent<UISpriteAnimation>();
        lab.ClueNameTitle = Part(screen, "Clue Name").AddComponent<UILabel>();
        lab.allTimers = GameRun.Find("Timers");
        lab.timers = new List<GameObject>(); lab.requiredItemsDisplay = new List<GameObject>(); lab.clues = new List<GameObject>();
        // Five supply slots, each with a sprite, a rotation tween and Count and Label children.
        // Slot 5 is index 4, where the gloves show.
        for (int i = 1; i <= 5; i++)
        {
            GameObject slot = Part(screen, "Slot " + i);
            slot.AddComponent<UISprite>(); slot.AddComponent<TweenRotation>();
            Part(slot, "Count").AddComponent<UILabel>(); Part(slot, "Label").AddComponent<UILabel>();
            lab.requiredItemsDisplay.Add(slot);
        }
        GameObject panel = Part(screen, "Left Panel 2D");
        Analyzer2DLeftPanel side = panel.AddComponent<Analyzer2DLeftPanel>();
        side.sceneName = Part(panel, "location").AddComponent<UILabel>();
        side.left = Part(panel, "Left").AddComponent<UIButton>(); side.right = Part(panel, "Right").AddComponent<UIButton>();
        side.tabs = Part(panel, "Tabs");
        for (int i = 1; i <= 5; i++) Part(side.tabs, "Tab " + i);
        // The panel and the lab share one list instance, so the thumbs added below appear in both.
        side.clueButtons = lab.clues;
        for (int i = 1; i <= 6; i++)
        {
            GameObject thumb = Part(panel, "clue_item_thumb_" + i);
            thumb.AddComponent<UISprite>(); thumb.AddComponent<UIButton>().normalSprite = "0_inactive";
            Part(thumb, "Completed").AddComponent<UISprite>();
            lab.clues.Add(thumb);
        }
        lab.firstClue = lab.clues[0];
        screen.SetActive(true);
        GameRun.Wait(0.2f);
        return lab;
    }

    static GameObject Part(GameObject parent, string name)
    {
        GameObject part = new GameObject(name);
        part.transform.parent = parent.transform;
        return part;
    }

    static string Sprite(GameObject go) { return go.GetComponent<UISprite>().spriteName; }

    [Fact]
    public void The2DLabShowsASupplyShortOfItsCountLockedAfterAClueThatHadEnough()
    {
        // The edit raises clue 21's glove need from 1 to 3 while the new profile holds 2.
        AtTheBoard(save: SaveWithClue("21", "<item id=\"5\" count=\"1\"/>", "<item id=\"5\" count=\"3\"/>"));   // two gloves in hand
        Analyzer2D lab = Lab2D("marias_house");
        // The second thumb's clue needs no more gloves than are held, so its slot shows the plain
        // sprite. Drawing the photo afterwards must switch the same slot to the locked sprite with
        // the count 2.
        lab.GenerateRequiredItems(lab.clues[1]);
        Assert.Equal("FR_Glows", Sprite(lab.requiredItemsDisplay[4]));
        lab.GenerateRequiredItems(lab.clues[0]);
        Assert.Equal("2", GameRun.Text("GUI Root/Analyzer2D169/Slot 5/Count"));
        Assert.Equal("FR_Glows_lock", Sprite(lab.requiredItemsDisplay[4]));
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void AnalyzeOnThe2DLabStartsTheAnalysisOfItsClue()
    {
        AtTheBoard();
        OpenAnalyzer();
        Analyzer2D lab = Lab2D("marias_house");
        Assert.Equal("Torn photo", lab.ClueNameTitle.text);
        Assert.True(Enabled(Analyze));
        GameRun.Tap(Analyze);
        // The 2D lab's notification text differs from the one the Analyzer screen schedules for
        // the same clue.
        Assert.Contains("Notification in 900s: Clue Analyzed - Torn photo has been analyzed", GameRun.Log);
        Assert.Equal("ANALYZING_IN_PROCESS", PhotoState());
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void The2DPanelPagesScenesBothWaysTheLabFollowsAndReopeningCanPageOnAgain()
    {
        AtTheBoard();
        // Item 41 gives Dante's shop a clue, the Receipt, for the lab to show after paging right.
        GameMain.player_data.player_inventory.addItemToUserInventory("41");
        Analyzer2D lab = Lab2D("marias_house", "dantes_shop", "elises_house", "hospital", "school");
        Analyzer2DLeftPanel side = lab.GetComponentInChildren<Analyzer2DLeftPanel>();
        Assert.Equal("Maria's house", side.sceneName.text);
        Assert.Equal("Torn photo", lab.ClueNameTitle.text);
        side.PopulateNextClues();
        GameRun.Wait(0.2f);
        Assert.Equal("Receipt", lab.ClueNameTitle.text);
        side.PopulatePreviousClues();
        GameRun.Wait(0.2f);
        Assert.Equal("Maria's house", side.sceneName.text);
        Assert.Equal("Torn photo", lab.ClueNameTitle.text);

        // Four pages on from Maria's house reach the fifth entered location, School, where Right
        // is disabled. Turning the screen off and on starts the panel at the first location again
        // with Right enabled.
        for (int i = 0; i < 4; i++) side.PopulateNextClues();
        Assert.Equal("School", side.sceneName.text);
        Assert.False(side.right.enabled);
        lab.gameObject.SetActive(false);
        lab.gameObject.SetActive(true);
        GameRun.Wait(0.2f);
        Assert.Equal("Maria's house", side.sceneName.text);
        Assert.True(side.right.enabled);
        Assert.Equal("", GameRun.Errors());
    }
}
