using System.IO;
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstRunReachesTheMainMenuAndStartLeadsToLogin()
    {
        GameRun.Boot();

        Assert.True(GameRun.Shown("Main Menu Screen"));
        Assert.True(File.Exists(Path.Combine(GameRun.Save, "Users", "user_profile.xml")));
        Assert.True(File.Exists(Path.Combine(GameRun.Save, "Users", "quests.xml")));

        GameRun.Tap("Start Button");
        GameRun.Wait(3f);

        Assert.True(GameRun.Shown("Profile Screen"));
        Assert.False(GameRun.Shown("Main Menu Screen"));
        Assert.Equal("", GameRun.Errors());
    }
}
