/*
 * Checks the command factory's mapping from COMMAND values to command classes, and how ADD_SCRIPT
 * handles a missing scene and an unknown script; the last test needs a booted game and a loaded
 * police station so the command queue runs the command.
 */
using System;
using Assets.Scripts.Cyvalio.Engine.Core.System.Command;
using Xunit;

public class CommandTests
{
    /// <summary>
    /// Each case checks the class name and the command's name; SPRITE_VISIBLE falls back to
    /// EmptyCommand, whose name is EMPTY.
    /// </summary>
    [Theory]
    [InlineData(COMMAND.EMPTY, "EmptyCommand")]
    [InlineData(COMMAND.RENDER_SCENE, "RenderSceneCommand")]
    [InlineData(COMMAND.LOAD_MAP, "LoadMapUiCommand")]
    [InlineData(COMMAND.LOAD_MAIN_MENU, "LoadMainMenuUiCommand")]
    [InlineData(COMMAND.ENABLE_CONTROLLER, "EnableControllerCommand")]
    [InlineData(COMMAND.DELETE_SCENE, "DeleteSceneCommand")]
    [InlineData(COMMAND.LOAD_SCENE, "LoadSceneCommand")]
    [InlineData(COMMAND.SPRITE_VISIBLE, "EmptyCommand")]
    public void FactoryMapsEachCommandToItsClass(COMMAND type, string expected)
    {
        AbstractCommand command = CommandFactory.generateCommand(type, "police_station");

        Assert.Equal(expected, command.GetType().Name);
        Assert.Equal(type == COMMAND.SPRITE_VISIBLE ? "EMPTY" : type.ToString(), command.name);
    }

    [Fact]
    public void AddScriptNeedsAScene()
    {
        // Without a scene argument ADD_SCRIPT throws already at creation.
        Assert.Throws<ArgumentNullException>(() => CommandFactory.generateCommand(COMMAND.ADD_SCRIPT, "PoliceSceneLogic"));
    }

    [Fact]
    public void AddScriptOfAnUnknownScriptEndsWithoutSuccess()
    {
        GameRun.Boot();
        Main.game_data.RenderNewScene("police_station");
        GameRun.Wait(3f);
        AbstractCommand command = CommandFactory.generateCommand(COMMAND.ADD_SCRIPT, "NoSuchSceneLogic", Main.scene_manager.current_scene);
        Main.command_manager.Enqueue(command);
        GameRun.Wait(1f);

        // The queued command has run within a second and is marked executed but not successful,
        // with no error logged.
        Assert.True(command.is_executed);
        Assert.False(command.success);
        Assert.Equal("", GameRun.Errors());
    }
}
