/*
 * Names the menu, inventory, location, lever, tablet and HUD buttons in one enum, numbered from
 * zero in declaration order.
 */
using UnityEngine;

/// <summary>
/// Inserting or reordering members shifts every later value.
/// </summary>
public enum Buttons {
    Menu_Start,
    Menu_Credits,
    Menu_MoreGames,
    Menu_Profile,
    Menu_Connect,
    Menu_Settings,
    Inventory_Clue,
    Inventory_LogBook,
    Inventory_Forensic,
    school,
    hospital,
    elises_house,
    dantes_shop,
    marias_house,
    police_station,
    Lever_Analyzer,
    Lever_NoticeBoard,
    Level_3DCube,
    Map_Tablet,
    Hud_Tablet,
    Analyze,
    Print,
    Tablet_close,
    Hud_Settings,
    Hud_Settings_close
}
