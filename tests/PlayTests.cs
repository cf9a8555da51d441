/*
 * Drives the whole game through its UI by tapping objects by name or GUI path and waiting between
 * taps, with asserts at checkpoints where a wrong turn would otherwise only show up later. One
 * game session runs from start to end, so each step depends on the state the earlier steps left.
 * GameRun supplies the taps, waits, lookups and the error log. EngineHost supplies background time
 * and the drag that picks the suspect.
 */
using Assets.Scripts.Com.Cyvalio.Game.Data;
using UnityEngine;
using Xunit;

// The whole case as a player plays it: from a fresh save through the station, Maria's house, the analyzer and
// the match, Dante's shop, Elise's locked house, the hospital and the school, then the warrant back at the
// station, to the end animation and back to the main menu.
public class PlayTests
{
    const string Next = "GUI Root/Tutorial/Button";
    /// <summary>
    /// Clone names of the five forensic tools. Tapping all of them picks up whichever are within
    /// reach, so the list is tapped once at the door and again after the walk in.
    /// </summary>
    static readonly string[] Tools = { "FR_ClearTape(Clone)", "FR_Thermometer(Clone)", "FR_Glows(Clone)", "FR_Beaker(Clone)", "FR_Magnifying_Glass(Clone)" };

    /// <summary>
    /// Every step in a batch gets the same wait, so the wait must cover the slowest step of that
    /// batch.
    /// </summary>
    static void Play(float wait, params string[] steps)
    {
        foreach (string step in steps) { GameRun.Tap(step); GameRun.Wait(wait); }
    }


    [Fact]
    public void AFreshPlayerSolvesTheCaseAndIsBackAtTheMainMenu()
    {
        GameRun.Boot();
        Play(3f, "Start Button");
        // The name has to be in the input before Login is tapped, because the login step is what
        // stores it.
        GameRun.Find("Name Input").GetComponent<UIInput>().value = "Sam";
        Play(8f, "Login Button", "Intro Next Button", "Intro Next Button", "Intro Next Button", "Thumb Button");
        Play(3f, Next, "GUI Root/Doilogue Screen/Next Button", "GUI Root/Doilogue Screen/Next Button", "PL_CasePaper");
        Play(5f, "Investigate", Next, "GUI Root/Hud/Tablet Button", "Forensic Button", "GUI Root/Inventory Screen/Close Button", Next, "PL_Exit");
        Assert.True(GameRun.Shown("Map Screen"));

        Play(5f, "Maria's House Button", Next);
        Play(2f, Tools);   // the two by the front door are within reach only before walking in
        Play(6f, "MM_Entry", "MM_Cup(Clone)");
        Play(2f, Tools);
        Play(5f, "CL_Photo", Next, "CL_Letter", Next);
        Assert.Equal("I found everything here. Time to leave.", GameRun.Text("GUI Root/Tutorial/Label"));
        Play(5f, Next, "MM_Exit", Next);
        Assert.Equal("I should have the photo analyzed at the station.", GameRun.Text("GUI Root/Tutorial/Label"));
        Play(10f, Next, "Police Station Button", "PL_Board 1", "GUI Root/Lever/Analyzer Button");
        Assert.Equal("3 /1", GameRun.Text("GUI Root/Analyzer/Required Items/Item 5/Count"));

        Play(2f, "GUI Root/Analyzer/Analyze Button");
        EngineHost.Background(900f);
        Play(30f, "GUI Root/Analyzer/Print Button");
        Assert.True(GameRun.Shown("GUI Root/Notice Board/ma21"));
        Play(2f, "GUI Root/Notice Board/ma21", "GUI Root/Notice Board/ma21");
        Assert.Equal("Good work. The photo tells us where to look next.", GameRun.Text("GUI Root/Tutorial/Label"));
        Play(3f, Next, "GUI Root/Lever/Analyzer Button", "GUI Root/Analyzer/Left Panel/2", "GUI Root/Analyzer/Analyze Button");
        EngineHost.Background(30f);
        Play(30f, "GUI Root/Analyzer/Print Button");
        Assert.Equal("The photo and the letter point to the same man. Dante's shop is open on the map.", GameRun.Text("GUI Root/Tutorial/Label"));
        Play(5f, Next, "GUI Root/Lever/3D Cube Button", "PL_Exit", "Dante's Shop Button", "DD_Entry");
        // Taps the object named by the first entry of the HUD item list, so this step follows
        // whatever item the list shows first.
        Play(2f, "DD_" + GameRun.Text("GUI Root/Hud/Item List/Item 1") + "(Clone)");
        Play(5f, "GUI Root/HO to Clue/Panel", "CL_Receipt", Next, "CL_Key", Next);
        Assert.Equal("Nothing else in Dante's shop. Time to go.", GameRun.Text("GUI Root/Tutorial/Label"));
        Play(6f, Next, "DD_Exit", Next);

        // Elise's house unlocks on the map: the ad-or-buy popup and the purchase screen; nothing is bought.
        Assert.True(GameRun.Shown("AdsBuyScreen") && GameRun.Shown("Purchase_Screen"));
        // Buy and Later cover the purchase screen, and Watch covers the ad popup. The house button
        // then brings the purchase screen back instead of opening the room.
        Play(2f, "GUI Root/Purchase_Screen/Buy Button", "GUI Root/Purchase_Screen/Later Button", "GUI Root/AdsBuyScreen/Watch Button", "Elise's House Button");
        Assert.True(GameRun.Shown("Purchase_Screen"));
        Play(2f, "GUI Root/Purchase_Screen/Later Button");
        // The purchase flag is held as a string, and it still reads "0" even though Buy was
        // tapped.
        Assert.Equal("0", GameMain.player_data.isPurchased);

        Play(6f, "Hospital Button", "HH_Entry", "HH_Exit", Next, "School Button", Next, "SS_Entry", "SS_Exit", Next);
        Play(10f, "Police Station Button", "PL_Board 1");

        // Drops suspect card 102 onto the selected-suspect slot before the warrant is generated.
        EngineHost.Drag(GameRun.Find("GUI Root/Warrant/102"), GameRun.Find("GUI Root/Warrant/Selected Suspect"));
        GameRun.Wait(1f);
        Play(2f, "GUI Root/Warrant/Generate Button");
        EngineHost.Background(900f);
        GameRun.Wait(20f);
        Assert.True(GameRun.Shown("GUI Root/End Animation/Solved Text"));
        Play(10f, "GUI Root/End Animation/No Button");

        Assert.True(GameRun.Shown("Main Menu Screen"));
        Assert.Equal("", GameRun.Errors());
    }
}
