/*
 * Awake adds CommandManager, SceneManager, GuiManager and AssetManager to this object and then
 * starts loading game data. GameMain is added only when the loader reports COMPLETE, so
 * Main.game_data stays null until then.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Com.Cyvalio.Engine.Gui;
using Assets.Scripts.Com.Cyvalio.Game.Data;

/// <summary>
/// Sits on the scene's "Main" object: creates the managers, loads the rooms and then starts the game.
/// </summary>
public class Main : MonoBehaviour
{
    public static GuiManager gui_manager;
    public static MainCanvas main_canvas;
    public static GameMain game_data;
    public static SceneManager scene_manager;
    public static CommandManager command_manager;
    public static Main instance;

    public CreateSprite createSprite;
    public Font myFont;

    private AssetManager _asset_manager;
    private float _paused_at;

    void Awake()
    {
        instance = this;
        main_canvas = MainCanvas.canvas;
        command_manager = gameObject.AddComponent<CommandManager>();
        scene_manager = gameObject.AddComponent<SceneManager>();
        gui_manager = gameObject.AddComponent<GuiManager>();
        _asset_manager = gameObject.AddComponent<AssetManager>();
        // Listening before the load call means a COMPLETE raised during that call is still heard.
        _asset_manager.addEventListener(CUSTOM_EVENT.COMPLETE.ToString(), onGameDataLoaded);
        _asset_manager.loadGameData();
    }

    private void onGameDataLoaded(BaseEvent evt, Hashtable values)
    {
        // Removing the listener first keeps a second COMPLETE from adding another GameMain.
        _asset_manager.removeEventListener(CUSTOM_EVENT.COMPLETE.ToString(), onGameDataLoaded);
        game_data = gameObject.AddComponent<GameMain>();
    }

    /// <summary>
    /// The game_data check keeps Escape inactive until loading has finished.
    /// </summary>
    void Update()
    {
        // The Back key asks whether to quit.
        if (Input.GetKeyDown(KeyCode.Escape) && game_data != null)
        {
            GameMain.pauseGame(true);
        }
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            _paused_at = Time.realtimeSinceStartup;
        }
        else if (gui_manager != null)
        {
            // Pause length in whole seconds, truncated: paused at 10.2 s and resumed at 15.9 s
            // gives 5.
            gui_manager.onInvokeGamePause((int)(Time.realtimeSinceStartup - _paused_at));
        }
    }
}
