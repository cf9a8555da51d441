/*
 * Drives the whole game through boot, login, back story, the police station tutorial, map travel,
 * the quit popup and return from background, asserting on visible screens, label texts, the saved
 * profile XML and the error log. Each test starts from GameRun.Boot, which makes a fresh save
 * folder unless one is passed. The private helpers chain taps with fixed waits so each screen
 * reaches the state the next step needs: ToStation builds on Boot, Login and BackStory, and
 * ToNoticeBoard builds on ToStation. Most tests end by checking that no log line began with
 * Error:.
 */
using System.Collections;
using System.IO;
using Assets.Scripts.Com.Cyvalio.Engine.Gui;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using UnityEngine;
using Xunit;

public class BootTests
{

    /// <summary>
    /// Reads the profile XML of the current save folder; callers test it with substring checks such
    /// as has_logged_in="1", so the exact attribute text and quoting matter.
    /// </summary>
    static string Profile() { return File.ReadAllText(Path.Combine(GameRun.Save, "Users", "user_profile.xml")); }

    /// <summary>
    /// Opens the profile screen from the main menu, fills the name field unless name is null, then
    /// taps login; a null name leaves the field empty, which the login test uses to provoke the
    /// warning.
    /// </summary>
    static void Login(string name)
    {
        Tap("Start Button", 3f);
        if (name != null) GameRun.Find("Name Input").GetComponent<UIInput>().value = name;
        Tap("Login Button", 3f);
    }

    /// <summary>
    /// Taps the intro's next button slides times, waiting 7 seconds after each; the default of 3
    /// taps closes the intro, as the back-story test shows by stepping 1 and then 2 more.
    /// </summary>
    static void BackStory(int slides = 3) { for (int i = 0; i < slides; i++) Tap("Intro Next Button", 7f); }

    /// <summary>
    /// Ends in the police station scene with the first tutorial narration shown, after a fresh
    /// boot, login as Sam, the full back story and the fingerprint tap.
    /// </summary>
    static void ToStation()
    {
        GameRun.Boot();
        Login("Sam");
        BackStory();
        Tap("Thumb Button", 8f);
    }

    /// <summary>
    /// GameRun.Tap already waits 0.2 seconds, so the real pause after a tap is wait plus 0.2.
    /// </summary>
    static void Tap(string name, float wait) { GameRun.Tap(name); GameRun.Wait(wait); }

    /// <summary>
    /// The tutorial panel's button is named Button while other screens use Next Button, e.g.
    /// Next("Doilogue Screen") taps GUI Root/Doilogue Screen/Next Button.
    /// </summary>
    static void Next(string screen) { Tap("GUI Root/" + screen + (screen == "Tutorial" ? "/Button" : "/Next Button"), 3f); }

    /// <summary>
    /// Passes the narration and both chief lines, then opens the case paper and taps Investigate,
    /// which leaves the notice board shown.
    /// </summary>
    static void ToNoticeBoard()
    {
        ToStation();
        Next("Tutorial");
        Next("Doilogue Screen");
        Next("Doilogue Screen");
        Tap("PL_CasePaper", 3f);
        Tap("Investigate", 5f);
    }

    [Fact]
    public void FirstRunReachesTheMainMenuAndStartLeadsToLogin()
    {
        GameRun.Boot();

        Assert.True(GameRun.Shown("Main Menu Screen"));
        // Boot alone writes both the profile and the quests file into the new save folder.
        Assert.True(File.Exists(Path.Combine(GameRun.Save, "Users", "user_profile.xml")));
        Assert.True(File.Exists(Path.Combine(GameRun.Save, "Users", "quests.xml")));

        Tap("Start Button", 3f);

        Assert.True(GameRun.Shown("Profile Screen"));
        Assert.False(GameRun.Shown("Main Menu Screen"));
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void LoginNeedsANameAndThenStartsTheBackStory()
    {
        GameRun.Boot();
        // With no name entered, login shows a warning and keeps the profile screen up.
        Login(null);
        Assert.True(GameRun.Shown("Warning"));
        Assert.True(GameRun.Shown("Profile Screen"));

        // The retry sets the field directly and taps login again on the same screen, without a new
        // Start tap.
        GameRun.Find("Name Input").GetComponent<UIInput>().value = "Sam";
        Tap("Login Button", 3f);

        Assert.True(GameRun.Shown("IntroScreen"));
        Assert.Equal("A quiet street. A light left on all night.", GameRun.Text("GUI Root/IntroScreen/Dialogue"));
        // The name and login flag are saved as soon as login succeeds, before any back story
        // slide.
        Assert.Contains("name=\"Sam\"", Profile());
        Assert.Contains("has_logged_in=\"1\"", Profile());
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void BackStoryAndFingerprintScanLeadToThePoliceStation()
    {
        GameRun.Boot();
        Login("Sam");
        // One slide moves the dialogue to its second line; the two further slides close the intro.
        BackStory(1);
        Assert.Equal("In the morning a neighbour calls the police.", GameRun.Text("GUI Root/IntroScreen/Dialogue"));
        BackStory(2);
        Assert.False(GameRun.Shown("IntroScreen"));
        Assert.True(GameRun.Shown("Loading Animation"));
        // The back-story flag is saved once the intro closes, before the fingerprint scan.
        Assert.Contains("back_story_played=\"1\"", Profile());

        Tap("Thumb Button", 8f);

        Assert.False(GameRun.Shown("Loading Animation"));
        Assert.Equal("police_station", Main.scene_manager.current_scene.instance_name);
        Assert.Contains("loading_anim_complete=\"1\"", Profile());
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void StationIntroPausesForNarrationThenTheChiefSpeaksAndTheCasePaperOpensEvenAfterAnEarlyTap()
    {
        ToStation();
        Assert.True(GameRun.Shown("Tutorial"));
        Assert.Equal("The station is quiet this early.", GameRun.Text("GUI Root/Tutorial/Label"));
        // The case paper's collider starts disabled, so it cannot be tapped during the narration.
        Assert.False(GameRun.Find("PL_CasePaper").GetComponent<Collider>().enabled);

        Next("Tutorial");
        Assert.True(GameRun.Shown("Doilogue Screen"));
        Assert.Equal("Chief", GameRun.Text("GUI Root/Doilogue Screen/Character Doilogue/Name"));
        // The label keeps the bracketed colour markup around the player name, so the comparison
        // includes it.
        Assert.Equal("Welcome, [99ff00]Sam[-]. A woman was found dead at her home last night.", GameRun.Text("GUI Root/Doilogue Screen/Character Doilogue/Text"));
        Tap("PL_CasePaper", 3f); // while the chief speaks: ignored, not used up
        Assert.False(GameRun.Shown("Case Paper"));
        Next("Doilogue Screen");
        Assert.Equal("The case file is on the table. Pick it up.", GameRun.Text("GUI Root/Doilogue Screen/Character Doilogue/Text"));
        Next("Doilogue Screen");
        Assert.False(GameRun.Shown("Doilogue Screen"));

        // Only after the second chief line has closed the dialogue does a tap on the case paper
        // open it.
        Tap("PL_CasePaper", 3f);

        Assert.True(GameRun.Shown("Case Paper"));
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void InvestigatingTheCasePaperOpensTheNoticeBoard()
    {
        ToNoticeBoard();

        Assert.False(GameRun.Shown("Case Paper"));
        Assert.True(GameRun.Shown("Notice Board"));
        Assert.True(GameRun.Shown("Lever"));
        // Opening the notice board advances the tutorial label to the tablet step.
        Assert.Equal("Your tablet keeps your clues and tools. Open it.", GameRun.Text("GUI Root/Tutorial/Label"));
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void TheTabletOpensFromTheHudShowsItsTabsAndCloses()
    {
        ToNoticeBoard();
        Next("Tutorial");
        // Dismissing the tablet tutorial line leaves the HUD shown.
        Assert.True(GameRun.Shown("Hud"));

        Tap("GUI Root/Hud/Tablet Button", 2f);
        Assert.True(GameRun.Shown("Inventory Screen"));
        Assert.Equal("Maria's house is open on the map. Leave by the door and go there.", GameRun.Text("GUI Root/Tutorial/Label"));
        // These tab taps use GameRun.Tap directly, so only its 0.2 second wait separates them;
        // each switch hides the tab shown before.
        GameRun.Tap("Forensic Button");
        Assert.True(GameRun.Shown("Forensic Items") && !GameRun.Shown("Clue Inventory"));
        GameRun.Tap("Log Button");
        Assert.True(GameRun.Shown("Log Book") && !GameRun.Shown("Forensic Items"));
        Tap("GUI Root/Inventory Screen/Close Button", 2f);

        Assert.False(GameRun.Shown("Inventory Screen"));
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void TheExitLeadsToTheMapAndTheCarDrivesToMariasHouse()
    {
        ToNoticeBoard();
        Next("Tutorial");
        Tap("3D Cube Button", 3f);
        Tap("PL_Exit", 5f);

        Assert.True(GameRun.Shown("Map Screen"));
        // At this point only Maria's house is enabled on the map, while Dante's shop stays locked.
        Assert.True(GameRun.Find("Maria's House Button").GetComponent<UIButton>().isEnabled);
        Assert.False(GameRun.Find("Dante's Shop Button").GetComponent<UIButton>().isEnabled);

        Tap("Maria's House Button", 5f);

        // The car must end exactly on the WP2 waypoint's local position, so the 5 second wait has
        // to cover the whole drive.
        Assert.Equal(GameRun.Find("WP2").transform.localPosition, GameRun.Find("Car").transform.localPosition);
        Assert.False(GameRun.Shown("Map Screen"));
        Assert.Equal("marias_house", Main.scene_manager.current_scene.instance_name);
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void StartWithASavedProfileGoesWhereTheProgressSays()
    {
        GameRun.Boot();
        Login("Sam");
        // Rebooting on the same save folder keeps the profile, so Start skips login and resumes at
        // the intro because the back story is not yet flagged.
        GameRun.Boot(GameRun.Save);
        Tap("Start Button", 3f);
        Assert.True(GameRun.Shown("IntroScreen"));

        BackStory();
        Tap("Thumb Button", 8f);
        // Once the loading flag is saved, Start goes straight to the map with no scene loaded.
        GameRun.Boot(GameRun.Save);
        Tap("Start Button", 3f);

        Assert.True(GameRun.Shown("Map Screen"));
        Assert.Null(Main.scene_manager.current_scene);
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void ASavedQuestsFileIsReadInsteadOfTheBundledOne()
    {
        // A hand-made save folder whose quests file holds one entry whose only action shows dialog
        // 110.
        string save = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(save, "Users"));
        File.WriteAllText(Path.Combine(save, "Users", "quests.xml"),
            "<root><quest_entry id=\"1\" label=\"Saved\"><actions><action command=\"SHOW_DIALOG\" dialog_id=\"110\"/></actions></quest_entry></root>");

        // Booting on it shows the station narration at once, so the saved quests are used in place
        // of the bundled ones.
        GameRun.Boot(save);

        Assert.True(GameRun.Shown("Tutorial"));
        Assert.Equal("The station is quiet this early.", GameRun.Text("GUI Root/Tutorial/Label"));
        // The absence of quest_pack shows the saved file was not overwritten with the bundled
        // quest data.
        Assert.DoesNotContain("quest_pack", File.ReadAllText(Path.Combine(save, "Users", "quests.xml")));
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void ACommentInTheMapDataIsSkipped()
    {
        // Copies the whole Resources tree into a temporary folder so the map data can be edited
        // without touching the sources.
        string from = Path.Combine(GameRun.Root, "src", "Resources");
        string resources = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"), "Resources");
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(resources, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        string map = Path.Combine(resources, "map.xml");
        // Inserts an XML comment as the first child of rooms.
        File.WriteAllText(map, File.ReadAllText(map).Replace("<rooms>", "<rooms><!-- the rooms on the map -->"));

        // A null save gives a fresh save folder while resources load from the edited copy.
        GameRun.Boot(null, resources);

        Assert.True(GameRun.Shown("Main Menu Screen"));
        // With the comment present the map cache is expected to hold nine entries.
        Assert.Equal(9, GameMain.game_resource_cache.map_cache.Count);
        Assert.Equal("", GameRun.Errors());
    }

    [Fact]
    public void EscapeAsksToQuitNoResumesAndYesQuits()
    {
        GameRun.Boot();
        string answers = "";
        // Collects each quit answer the GUI reports as words, so a re-shown popup that dispatched
        // twice would show up as repeated words.
        CaseFilesGUI.instance.addEventListener(GUI_EVENT.QUIT_GAME_STATUS.ToString(), (BaseEvent e, Hashtable v) => answers += e.arguments["quit_game_status"] + " ");
        EngineHost.Key(KeyCode.Escape);
        GameRun.Wait(0.2f);
        Assert.True(GameRun.Shown("ExitScreen"));
        Assert.True(GameMain.GAME_PAUSED);

        GameRun.Tap("No Button");
        Assert.False(GameRun.Shown("ExitScreen"));
        Assert.False(GameMain.GAME_PAUSED);
        // No hides the popup, unpauses and requests no quit.
        Assert.False(EngineHost.QuitRequested);

        EngineHost.Key(KeyCode.Escape);
        GameRun.Wait(0.2f);
        GameRun.Tap("Yes Button");
        Assert.True(EngineHost.QuitRequested);
        Assert.Equal("no yes ", answers); // the popup shown a second time answers each tap once
        Assert.Equal("", GameRun.Errors());
        GameMain.pauseGame(false); // the pause is static; a real quit would end the process with it
    }

    [Fact]
    public void ReturningFromTheBackgroundReportsTheSecondsAway()
    {
        GameRun.Boot();
        object away = null;
        // Captures the elapsed-time argument of the foreground event.
        Main.gui_manager.addEventListener(GUI_EVENT.APP_FOREGROUND.ToString(), (BaseEvent e, Hashtable v) => away = e.arguments["app_time_elapsed"]);

        EngineHost.Background(30f);

        // The boxed value equals the int 30 only if it is an int, so 30 seconds away must be
        // reported as whole seconds.
        Assert.Equal(30, away);
    }
}
