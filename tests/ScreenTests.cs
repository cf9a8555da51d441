using System.IO;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    // A saved player past the first run, the station saved in ANALYZE: started again, the station shows the HUD,
    // the notice board opens only from the board in the room, and the cube closes it without the case-solved
    // quest of a later step.
    [Fact]
    public void AfterARestartTheStationShowsTheHudAndTheNoticeBoardOpensAndClosesWithoutEndingTheCase()
    {
        GameRun.Boot();
        GameRun.Wait(3f);
        string profile = Path.Combine(GameRun.Save, "Users", "user_profile.xml"), room = Path.Combine(GameRun.Save, "Users", "police_station.xml");
        File.WriteAllText(profile, File.ReadAllText(profile).Replace("has_logged_in=\"0\" loading_anim_complete=\"0\" back_story_played=\"0\"", "has_logged_in=\"1\" loading_anim_complete=\"1\" back_story_played=\"1\""));
        File.WriteAllText(room, File.ReadAllText(room).Replace("state=\"POLICE_INTRO\"", "state=\"ANALYZE\""));
        GameRun.Boot(GameRun.Save);
        GameRun.Tap("Start Button");
        GameRun.Wait(4f);
        GameRun.Tap("Police Station Button");
        GameRun.Wait(8f);
        Assert.True(GameRun.Shown("Hud"));
        Assert.False(GameRun.Shown("Notice Board"));

        GameRun.Tap("PL_Board 1");
        GameRun.Wait(3f);
        Assert.True(GameRun.Shown("Notice Board") && GameRun.Shown("Lever"));
        GameRun.Tap("3D Cube Button");
        GameRun.Wait(3f);

        Assert.False(GameRun.Shown("Notice Board"));
        Assert.False(GameRun.Shown("End Animation"));
        Assert.Equal("", GameRun.Errors());
    }

    // The scan-lines effect tints every pixel of its object's texture when it starts.
    [Fact]
    public void LinesTintsEveryPixelOfItsTexture()
    {
        GameRun.Boot();
        GameObject lines = new GameObject("Scan Lines");
        lines.AddComponent<MeshRenderer>().material.mainTexture = Resources.Load("small_container") as Texture2D;
        lines.AddComponent<Lines>();
        GameRun.Wait(0.1f);
        Assert.All(((Texture2D)lines.GetComponent<Renderer>().material.mainTexture).GetPixels(), p => Assert.Equal(new Color(0.5f, p.g, p.b, 0), p));
    }
}
