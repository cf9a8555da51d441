/*
 * Builds and animates a notice board of clue cards. addtoPrinting walks the player's clue print
 * order and pins each clue that has reached a shown state, instantiating prefabs at positions read
 * from an XML text asset; it also queues clues that are in the printing state. FixedUpdate feeds
 * that queue to the shared printClue card through PrintClueFromQueue and AddClue, which together
 * consume queue entries and record the landing object in printedClue. Clicks go to ZoomClue, and
 * tween-finished callbacks drive ZoomFinished, the two-clue match zoom in ClueMatch and a blink
 * chain of ClueMatched, TextBlink, TextBlinkCounter and ClueMatchedBlink. AddClue reads
 * currentClueID, so callers set it before each call, and OnEnable must build the queue before
 * FixedUpdate reads it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Assets.Scripts.Com.Cyvalio.Game.Core;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Game.Data.InventoryObject;
using ClueObject = Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject;
using InventoryObject = Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;

/// <summary>
/// Direct children of this object are the pinned clues, each named by its category prefix plus its
/// clue id, along with fixed children such as "Print Clue" and "Heading" and others that ClueMatch
/// skips ("Label", "WallBG"). Most methods find things by walking transform children and matching
/// names or sprite names, so renaming prefab children or board children breaks those lookups.
/// </summary>
public class NoticeBoard : MonoBehaviour
{
    /// <summary>
    /// Scene objects that DisplayClue shows for clue numbers 20 to 25. DisplayText fills each one
    /// from clue_list at index 0 to 5 respectively.
    /// </summary>
    public GameObject Clue_20;
    public GameObject Clue_21;
    public GameObject Clue_22;
    public GameObject Clue_23;
    public GameObject Clue_24;
    public GameObject Clue_25;

    /// <summary>
    /// Id of the clue being placed. AddClue builds the object name from it (category prefix plus
    /// id) and uses it to look up the clue's sprite, so addtoPrinting and PrintClueFromQueue assign
    /// it just before calling AddClue.
    /// </summary>
    string currentClueID = string.Empty;

    /// <summary>
    /// True while ZoomClue has a clue enlarged. A click on another board clue is ignored until
    /// ZoomFinished or OnDisable clears it.
    /// </summary>
    bool clueSelected = false;

    /// <summary>
    /// Prefabs that AddClue instantiates: cluePrefab for the clue photo and its button,
    /// clueNote1Prefab for the result note attached under it as "Result Text", and headingPrefab
    /// for a category heading.
    /// </summary>
    public GameObject cluePrefab;
    public GameObject clueNote1Prefab;
    public GameObject clueNote2Prefab;
    public GameObject headingPrefab;
    /// <summary>
    /// A single shared card that slides in from x -1500 and carries a TypingScript. It shows each
    /// queued clue in turn; it is not instantiated once per print.
    /// </summary>
    public GameObject printClue;

    /// <summary>
    /// Dimming backdrop. PrintClueFromQueue shows it, and ZoomClue shows it when a clue zooms. It
    /// is hidden when ZoomFinished sees the clue back on the board, and half a second after
    /// OnDisable.
    /// </summary>
    public GameObject blackBG;
    public GameObject animation_BG;

    /// <summary>
    /// addtoPrinting resets both lists to six entries, one for each category prefix that
    /// ClueCategory returns.
    /// </summary>
    List<int> clueCount;
    List<bool> isHeadingAdded;
    /// <summary>
    /// The object the current print lands on. AddClue sets it; for a newly pinned clue it also
    /// makes the object transparent until makeClueVisible turns it white again.
    /// </summary>
    GameObject printedClue;
    /// <summary>
    /// First-in, first-out list of clues waiting to be printed. PrintClueFromQueue and AddClue read
    /// index 0, and AddClue removes index 0 in each of its print paths.
    /// </summary>
    List<CluePrint> printQueue;
    /// <summary>
    /// While false, FixedUpdate may start a print. FixedUpdate sets it to true and addtoPrinting
    /// sets it back to false. FadeDelay reads it to decide whether a print is under way.
    /// </summary>
    public bool printing = false;

    /// <summary>
    /// Shared by the blink chain and AddClue. Each stage overwrites it, and every RemoveOnFinished
    /// call passes whichever delegate was stored last.
    /// </summary>
    EventDelegate clueFinishedDelegate;
    EventDelegate clueOnClickDelegate;
    /// <summary>
    /// Callback counters for the blink chain. Each stage replays its tween five times before the
    /// chain moves on. ClueMatch resets clueMatchedBlinkCount and ClueMatched resets
    /// textBlinkCount.
    /// </summary>
    int clueMatchedBlinkCount=0;
    int textBlinkCount = 0;

    /// <summary>
    /// Text object that blinks during a match. The finish list of its TweenColor is reassigned to
    /// step the blink chain from one stage to the next.
    /// </summary>
    public GameObject clueMatchedText;

    /// <summary>
    /// The two clue objects of the current match, found by sprite name in ClueMatch.
    /// AnimationFinish compares names against clueMatch2 to tell when the second clue has returned.
    /// </summary>
    GameObject clueMatch1;
    GameObject clueMatch2;
    /// <summary>
    /// textMatch1 is line "2" of clueMatch1's result note. TextBlink sets it and TextBlinkCounter
    /// replays its tween.
    /// </summary>
    GameObject textMatch1;
    GameObject textMatch2;

    /// <summary>
    /// The result lines named after state1 and state2, which ClueMatch colour-loops.
    /// textMatchInClues, textMatchStop and OnClueMatchAnimationStops stop those loops.
    /// </summary>
    GameObject textClueMatch1;
    GameObject textClueMatch2;

    /// <summary>
    /// Arguments of the last ClueMatch call. Later callbacks use them to replay the match with zoom
    /// false and to report states to CaseFilesGUI with the same ids.
    /// </summary>
    string clue_id_1;
    string clue_id_2;

    string state_1;
    string state_2;

    /// <summary>
    /// The clue object most recently instantiated by AddClue. AddCharacter replaces its click
    /// handler, so at least one AddClue must have created a clue first.
    /// </summary>
    GameObject LastClue;

    bool fading = false;

    /// <summary>
    /// The slider and label that ProgressBar writes.
    /// </summary>
    public GameObject GameProgressBar;
    public UILabel GameProgressText;

    /// <summary>
    /// Matched clues collected in ClueMatch. Interaction is turned off for them during the match
    /// and turned back on in AnimationFinish.
    /// </summary>
    List<GameObject> clueList;

    /// <summary>
    /// fontHel_Narrow is used for heading labels and LineOWrite for filled result lines.
    /// </summary>
    public Font fontHel_Narrow;
    public Font LineOWrite;

    /// <summary>
    /// Widget depths. A clue on the board sits at 2, with its "Sprite" child at 3, its note at 4
    /// and its lines at 5. A clue zoomed for matching goes to 6, 7, 8 and 9 so it draws over board
    /// clues.
    /// </summary>
    int defaultDepthClues = 2;
    int defaultDepthZoomedClues = 6;

    /// <summary>
    /// One queued print. requirementsID holds the clue's analyzed_state minus one, and
    /// PrintClueFromQueue adds the one back. For analyzed_state "2" the entry stores "1" and the
    /// print shows two lines. resultText maps the line names "1" to "3" to their text.
    /// </summary>
    struct CluePrint
    {
        public string id;
        public string requirementsID;
        public string clueNumber;
        public Dictionary<string, string> resultText;
        public InventoryObject.ITEM_SUB_CATEGORY clueCategory;
    }

    /// <summary>
    /// Runs at the physics rate. Each step with printing false and a non-empty queue starts one
    /// print. When AddClue reaches a print path it removes the head, so printIndex is compared with
    /// a shrinking count. With two entries, the first step leaves Count 1 and printIndex 1, so
    /// printing turns true and printIndex returns to 0. The remaining entry then waits until
    /// addtoPrinting rebuilds the queue and sets printing to false.
    /// </summary>
    private void FixedUpdate()
    {
        if (printing == false && printQueue.Count > 0)
        {
            PrintClueFromQueue();
            printIndex++;

            if (printIndex == printQueue.Count)
            {
                printing = true;
                printIndex = 0;
            }
        }
    }

    /// <summary>
    /// Scheduled from OnDisable. Hides the backdrop and re-enables the lever panel buttons that the
    /// print and slide methods disabled.
    /// </summary>
    private void EnableFix()
    {
        Debug.Log(" EnableFix BLACK BG OFF");
        blackBG.SetActive(false);

        Debug.Log("EnableFix  ENABLING BUTTONS");
        CaseFilesGUI.instance._leverPanel.EnableButtons();
    }

    /// <summary>
    /// When the board is hidden, each tweened clue returns to its board position. A clue at x 0 is
    /// the one ZoomClue enlarged, since its zoom target is (0, 80, 0). Its depth raise of 4 is
    /// undone here and clueSelected is cleared. "Print Clue" is skipped because it has its own
    /// tween.
    /// </summary>
    private void OnDisable()
    {
        // Invoke works by method name, so renaming the target method silently drops the call. A
        // CancelInvoke in textMatchInClues within that half second would also cancel it.
        Invoke("EnableFix", 0.5f);
        foreach (Transform child in this.transform)
        {
            if (child.gameObject.GetComponent<TweenPosition>() != null && child.gameObject.name != "Print Clue")
            {
                // Mathf.Approximately tolerates float rounding in the tweened x position.
                if (Mathf.Approximately(child.localPosition.x, 0))
                {
                    // Mirrors ZoomClue, which raised by 4 the clue, its non-"Sprite" children that
                    // have a UISprite, and their labels. The "Sprite" child was not raised, so it
                    // is not lowered.
                    child.gameObject.GetComponent<UISprite>().depth = child.gameObject.GetComponent<UISprite>().depth - 4;

                    foreach (Transform grandChild in child)
                    {
                        if (grandChild.gameObject.GetComponent<UISprite>() != null && grandChild.gameObject.name != "Sprite")
                        {
                            grandChild.gameObject.GetComponent<UISprite>().depth = grandChild.gameObject.GetComponent<UISprite>().depth - 4;
                        }

                        foreach (Transform grandChildTwo in grandChild)
                        {
                            if (grandChildTwo.gameObject.GetComponent<UILabel>() != null)
                            {
                                grandChildTwo.gameObject.GetComponent<UILabel>().depth = grandChildTwo.gameObject.GetComponent<UILabel>().depth - 4;
                            }
                        }
                    }
                    clueSelected = false;
                }

                // Puts the clue back at its tween start, which AddClue or ClueMatch set to the
                // board position. This jump is immediate, not tweened.
                child.localPosition = child.gameObject.GetComponent<TweenPosition>().from;
            }
        }
    }

    /// <summary>
    /// The onFinished target that FadeOutClues sets on one clue tween. Fades the notice board out,
    /// turns off "Lever" and fades the warrant screen in. GameObject.Find only finds active
    /// objects, so "Lever" must be active at this point.
    /// </summary>
    private void fadeScreen()
    {
        CaseFilesGUI.instance.fadeoutScreen(Screens.NoticeBoard, null, string.Empty, null);
        GameObject.Find("Lever").SetActive(false);
        CaseFilesGUI.instance.fadeinScreen(Screens.Warrant, null, string.Empty, null);
    }

    /// <summary>
    /// Ends the board. Children whose names do not start with "ch" fade out. Those that do start
    /// with "ch", which includes suspect clues named "char" plus id by AddClue, shrink to 0.6 and
    /// line up at y -237 after a one-second delay. fadeScreen is attached to the first such card
    /// only, so the screen change fires once, when that card's move ends.
    /// </summary>
    public void FadeOutClues()
    {
        EventDelegate eventDelegate = new EventDelegate();
        eventDelegate.target = GetComponent<NoticeBoard>();
        eventDelegate.methodName = "fadeScreen";
        List<EventDelegate> eventDelegateList = new List<EventDelegate>();
        eventDelegateList.Add(eventDelegate);

        // Starting x of the row. Each "ch" card adds 433, giving -650, -217, 216 and 649 for four
        // cards.
        float xFinal = -650;
        bool eventAdded = false;
        foreach (Transform child in this.transform)
        {
            if (child.gameObject.GetComponent<TweenAlpha>() != null)
            {
                string childName = child.gameObject.name;
                // Substring(0, 2) needs every child that has a TweenAlpha to have a name of at
                // least two characters. The "ch" branch also needs a TweenScale and a
                // TweenPosition on the child.
                if (childName.Substring(0, 2) != "ch")
                {
                    child.gameObject.GetComponent<TweenAlpha>().from = 1;
                    child.gameObject.GetComponent<TweenAlpha>().to = 0;
                    child.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
                    child.gameObject.GetComponent<TweenAlpha>().PlayForward();
                }

                if (childName.Substring(0, 2) == "ch")
                {
                    child.gameObject.GetComponent<TweenScale>().from = child.gameObject.transform.localScale;
                    child.gameObject.GetComponent<TweenScale>().to = new Vector3(0.6f, 0.6f, 0.6f);
                    child.gameObject.GetComponent<TweenScale>().ResetToBeginning();
                    child.gameObject.GetComponent<TweenScale>().delay = 1f;
                    child.gameObject.GetComponent<TweenScale>().PlayForward();

                    // from is the card's current position, so the move starts where the card is
                    // now, not from the board coordinates AddClue stored.
                    child.gameObject.GetComponent<TweenPosition>().from = child.gameObject.transform.localPosition;
                    child.gameObject.GetComponent<TweenPosition>().to = new Vector3(xFinal, -237, 0);
                    child.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
                    child.gameObject.GetComponent<TweenPosition>().delay = 1f;
                    child.gameObject.GetComponent<TweenPosition>().PlayForward();
                    if (!eventAdded)
                    {
                        child.gameObject.GetComponent<TweenPosition>().onFinished = eventDelegateList;
                        eventAdded = true;
                    }

                    xFinal = xFinal + 433;
                }
            }
        }
    }

    /// <summary>
    /// Replays a small pulse: clues scale from 0.2 to 0.21 and the heading from 1 to 1.1. Every
    /// child with a TweenPosition, other than "Print Clue", must also have a TweenScale.
    /// </summary>
    private void ResetClues()
    {
        foreach (Transform child in this.transform)
        {
            if (child.GetComponent<TweenPosition>() != null && child.name != "Print Clue")
            {
                child.GetComponent<TweenScale>().ResetToBeginning();
                child.GetComponent<TweenScale>().from = new Vector3(0.2f, 0.2f, 0.2f);
                child.GetComponent<TweenScale>().to = new Vector3(0.21f, 0.21f, 0.21f);
                child.GetComponent<TweenScale>().PlayForward();
            }

            if (child.name == "Heading")
            {
                child.GetComponent<TweenScale>().ResetToBeginning();
                child.GetComponent<TweenScale>().from = Vector3.one;
                child.GetComponent<TweenScale>().to = new Vector3(1.1f, 1.1f, 1.1f);
                child.GetComponent<TweenScale>().PlayForward();
            }
        }
    }

    /// <summary>
    /// While a print is under way, reveals the landed clue, records the TypingScript clue as
    /// CLUE_PRINTED and refreshes the progress bar, then returns a 5-second delay for the caller.
    /// Otherwise it returns 0.
    /// </summary>
    public float FadeDelay()
    {
        if (printing)
        {
            makeClueVisible();
            // Uses the id PrintClueFromQueue gave TypingScript, so it refers to the most recently
            // started print.
            CaseFilesGUI.instance.changeClueState(printClue.GetComponent<TypingScript>().clueID, string.Empty,
                ClueObject.ANALYZE_STATE.CLUE_PRINTED, ClueObject.WARRANT_STATE.NONE);
            ProgressBar();
            return 5f;
        }
        else
        {
            return 0f;
        }
    }

    /// <summary>
    /// Searches direct children only. The first child with the name is activated and returned; null
    /// is returned when no child has it.
    /// </summary>
    GameObject GetGameObject(string GameObjectName)
    {
        foreach (Transform child in this.transform)
        {
            if (child.gameObject.name == GameObjectName)
            {
                child.gameObject.SetActive(true);
                return child.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Calls AddCharacter with fixed ids for each category. Several ids repeat across categories
    /// and some calls repeat exactly. Each call only sets currentClueID and retargets the click
    /// handler of LastClue, so repeated calls place nothing new.
    /// </summary>
    private void SpawnCharacters()
    {
        AddCharacter("101", true, (int)InventoryObject.ITEM_SUB_CATEGORY.SUSPECT);
        AddCharacter("102", true, (int)InventoryObject.ITEM_SUB_CATEGORY.SUSPECT);
        AddCharacter("103", true, (int)InventoryObject.ITEM_SUB_CATEGORY.SUSPECT);

        AddCharacter("21", false, (int)InventoryObject.ITEM_SUB_CATEGORY.MARIA_SCENE);
        AddCharacter("22", false, (int)InventoryObject.ITEM_SUB_CATEGORY.MARIA_SCENE);
        AddCharacter("23", false, (int)InventoryObject.ITEM_SUB_CATEGORY.MARIA_SCENE);
        AddCharacter("24", false, (int)InventoryObject.ITEM_SUB_CATEGORY.MARIA_SCENE);
        AddCharacter("25", false, (int)InventoryObject.ITEM_SUB_CATEGORY.MARIA_SCENE);
        AddCharacter("26", false, (int)InventoryObject.ITEM_SUB_CATEGORY.MARIA_SCENE);

        AddCharacter("24", false, (int)InventoryObject.ITEM_SUB_CATEGORY.ELISE_SCENE);
        AddCharacter("25", false, (int)InventoryObject.ITEM_SUB_CATEGORY.ELISE_SCENE);
        AddCharacter("26", false, (int)InventoryObject.ITEM_SUB_CATEGORY.ELISE_SCENE);

        AddCharacter("26", false, (int)InventoryObject.ITEM_SUB_CATEGORY.HOSPITAL_SCENE);

        AddCharacter("26", false, (int)InventoryObject.ITEM_SUB_CATEGORY.DANTE_SCENE);
        AddCharacter("26", false, (int)InventoryObject.ITEM_SUB_CATEGORY.DANTE_SCENE);
        AddCharacter("26", false, (int)InventoryObject.ITEM_SUB_CATEGORY.DANTE_SCENE);

        AddCharacter("26", false, (int)InventoryObject.ITEM_SUB_CATEGORY.PRINCIPAL_SCENE);
        AddCharacter("26", false, (int)InventoryObject.ITEM_SUB_CATEGORY.PRINCIPAL_SCENE);
    }

    /// <summary>
    /// Converts the int back to the enum; any value outside the six cases maps to SUSPECT. It sets
    /// currentClueID and replaces LastClue's onClick list with a ZoomClue delegate. It creates no
    /// object, so LastClue must already have been set by AddClue.
    /// </summary>
    void AddCharacter(string id, bool isSuspect, int subCategory)
    {
        InventoryObject.ITEM_SUB_CATEGORY category = InventoryObject.ITEM_SUB_CATEGORY.WORDS_NOT_CLEAR;
        switch (subCategory)
        {
            case (int)InventoryObject.ITEM_SUB_CATEGORY.SUSPECT:
                category = InventoryObject.ITEM_SUB_CATEGORY.SUSPECT;
                break;

            case (int)InventoryObject.ITEM_SUB_CATEGORY.MARIA_SCENE:
                category = InventoryObject.ITEM_SUB_CATEGORY.MARIA_SCENE;
                break;

            case (int)InventoryObject.ITEM_SUB_CATEGORY.ELISE_SCENE:
                category = InventoryObject.ITEM_SUB_CATEGORY.ELISE_SCENE;
                break;

            case (int)InventoryObject.ITEM_SUB_CATEGORY.HOSPITAL_SCENE:
                category = InventoryObject.ITEM_SUB_CATEGORY.HOSPITAL_SCENE;
                break;

            case (int)InventoryObject.ITEM_SUB_CATEGORY.DANTE_SCENE:
                category = InventoryObject.ITEM_SUB_CATEGORY.DANTE_SCENE;
                break;

            case (int)InventoryObject.ITEM_SUB_CATEGORY.PRINCIPAL_SCENE:
                category = InventoryObject.ITEM_SUB_CATEGORY.PRINCIPAL_SCENE;
                break;

            default:
                category = InventoryObject.ITEM_SUB_CATEGORY.SUSPECT;
                break;
        }
        string clueCategoryIndex = ClueNumber(category);
        currentClueID = id;
        List<EventDelegate> eventDelegateList = new List<EventDelegate>();
        clueOnClickDelegate = new EventDelegate();
        clueOnClickDelegate.methodName = "ZoomClue";
        clueOnClickDelegate.target = GetComponent<NoticeBoard>();
        eventDelegateList.Add(clueOnClickDelegate);
        LastClue.GetComponent<UIButton>().onClick = eventDelegateList;
    }

    void AddClueToMatch(string clueID)
    {

    }

    /// <summary>
    /// addtoPrinting fills this with clue id to match_id for each clue in MATCHING_IN_PROCESS, then
    /// clears it once the match animation has started. Dictionary.Add throws if the same id is
    /// added twice in one build.
    /// </summary>
    public Dictionary<string, string> cluesToMatch;

    /// <summary>
    /// Rebuilds board state from saved progress. For each id in clue_print_order it scans
    /// clue_list, pins clues through AddClue, queues clues in PRINTING_CLUE and collects clues
    /// waiting to be matched, then starts the match animation. Pinning uses ClueNumber, which
    /// counts clues already on the board, so the print order decides each clue's slot number and
    /// therefore its XML position. Clues already on the board are not duplicated, because AddClue
    /// returns early when their object exists.
    /// </summary>
    public void addtoPrinting()
    {
        // Hides the print card and reopens the FixedUpdate gate with a fresh queue, dropping any
        // entries left from a previous build.
        printClue.SetActive(false);
        printing = false;
        printQueue = new List<CluePrint>();

        clueCount = new List<int>();
        isHeadingAdded = new List<bool>();


        // Six zero counts and six false flags, one for each category prefix.
        clueCount.Add(0);
        clueCount.Add(0);
        clueCount.Add(0);
        clueCount.Add(0);
        clueCount.Add(0);
        clueCount.Add(0);

        isHeadingAdded.Add(false);
        isHeadingAdded.Add(false);
        isHeadingAdded.Add(false);
        isHeadingAdded.Add(false);
        isHeadingAdded.Add(false);
        isHeadingAdded.Add(false);
        // If this is null, clues stays empty, so a crime clue in the order finds no inventory
        // entry to read below.
        InventoryObject.InventoryCategory clueInventory = GameMain.player_data.player_inventory.getCategory(InventoryObject.ITEM_CATEGORY.CLUE);
        Dictionary<string, InventoryItem> clues = new Dictionary<string, InventoryItem>();
        cluesToMatch = new Dictionary<string, string>();
        // Nested scan: every entry of clue_list is checked for each id in the print order, so the
        // cost is the order length times the list length, and each duplicate entry in clue_list is
        // processed separately.
        for (int i = 0; i < GameMain.player_data.clue_print_order.Count; i++)
        {
            for (int j = 0; j < GameMain.clue_manager.clue_list.Count; j++)
            {
                ClueObject.Clue clue = GameMain.clue_manager.clue_list[j];
                if (clue.config.id == GameMain.player_data.clue_print_order[i])
                {
                    // analyzed_state must be a numeric string; int.Parse throws FormatException on
                    // anything else.
                    int analysedState = int.Parse(clue.config.analyzed_state);
                    if (clue.config.match_state == ClueObject.MATCH_STATE.MATCHING_IN_PROCESS)
                    {
                        cluesToMatch.Add(clue.config.id, clue.config.match_id);
                    }
                    // Only clues that have left ANALYZE_STATE.NONE, or that have reached analysis
                    // level 1 or more, are handled; all others are skipped.
                    if (clue.config.state != ClueObject.ANALYZE_STATE.NONE || analysedState >= 1)
                    {
                        if (clueInventory != null)
                        {
                            clues = clueInventory.inventory;
                        }
                        InventoryObject.ITEM_SUB_CATEGORY category=InventoryObject.ITEM_SUB_CATEGORY.WORDS_NOT_CLEAR;
                        Dictionary<string, string> resultText = clue.config.clue_result;
                        // A crime clue takes its sub-category from the player's inventory item
                        // with the same id. Every other category is filed under SUSPECT, whose
                        // prefix is "char".
                        if (clue.config.category == ClueObject.CLUE_CATEGORY.CRIME_CLUE)
                        {
                            category = clues[clue.config.id].item.item_sub_category;
                        }
                        else
                        {
                            category = InventoryObject.ITEM_SUB_CATEGORY.SUSPECT;
                        }
                        // Slot number within the category: one more than the matching clues
                        // already pinned. For example, with two "eli" clues pinned the result is
                        // "3".
                        string clueCategoryIndex = ClueNumber(category);
                        currentClueID = clue.config.id;
                        CustomDebug.Log("clueCategoryIndex ----------> " + clueCategoryIndex);
                        CustomDebug.Log("currentClueID ----------> " + currentClueID);

                        // A clue is pinned now when it is at level 3 with no analyze state, above
                        // level 3, or already CLUE_PRINTED. For example, a level 2 clue in
                        // PRINTING_CLUE is not pinned here; it is queued below and appears when
                        // its print lands.
                        bool printingLogicForLevelThree = false;
                        if(analysedState == 3 && clue.config.state == ClueObject.ANALYZE_STATE.NONE)
                            printingLogicForLevelThree = true;

                        if (printingLogicForLevelThree || analysedState > 3 || clue.config.state == ClueObject.ANALYZE_STATE.CLUE_PRINTED)
                        {
                            if (clue.config.analyzed_state != "0")
                            {
                                AddClue(ClueCategory(category), clueCategoryIndex, resultText, clue.config.analyzed_state, false);
                            }
                            else
                            {
                                AddClue(ClueCategory(category), clueCategoryIndex, resultText, clue.config.analyzed_state, false);
                            }
                        }

                        // Queued clues wait for FixedUpdate. A clue above level 3 that is in
                        // PRINTING_CLUE is both pinned above and queued here, and its print then
                        // updates the pinned object.
                        if (clue.config.state == ClueObject.ANALYZE_STATE.PRINTING_CLUE)
                        {
                            AddClueToQueue(clueCategoryIndex, clue.config.id, resultText, clue.config.analyzed_state, category);
                        }
                    }
                }
            }
        }
        // Entries are flattened as key, value, key, value, and the first four items are passed as
        // clue1_id, state1, clue2_id and state2. The first entry's match_id therefore goes in as
        // state1, and the second entry's id as clue2_id. The call reads four items, so two entries
        // are needed, and any beyond two are ignored.
        if (cluesToMatch.Count > 0)
        {
            List<string> clueMatchIDs = new List<string>();
            foreach (KeyValuePair<string, string> KVP in cluesToMatch)
            {
                clueMatchIDs.Add(KVP.Key);
                clueMatchIDs.Add(KVP.Value);
            }

            ClueMatchAnimation(clueMatchIDs[0], clueMatchIDs[1], clueMatchIDs[2], clueMatchIDs[3]);
            cluesToMatch.Clear();
        }
    }

    /// <summary>
    /// On first activation OnEnable runs before Start, while started is still false, so the board
    /// is built here once. Later re-enables skip this, and the slide-down path rebuilds the board
    /// instead.
    /// </summary>
    private void OnEnable()
    {
        if (!started)
        {
            addtoPrinting();
            ProgressBar();
        }
    }

    /// <summary>
    /// Each clue counts once when it is waiting or printed, and a printed clue counts a second
    /// time; the total is clue_list minus 4. Example: 24 clues give a total of 20 and a factor of
    /// 2.5. With 4 waiting and 6 printed, progress is 2.5 × 10 + 2.5 × 6 = 40, so the slider reads
    /// 0.4 and the label "40%". The label truncates, so 42.5 shows as "42%".
    /// </summary>
    public void ProgressBar()
    {
        int CluesComputed = 0, CluesInText = 0;
        float Progress = 0;

        int TotalClues = GameMain.clue_manager.clue_list.Count - 4;
        CluesInText = GameMain.clue_manager.getToBeAanalyzedCount(ClueObject.ANALYZE_STATE.WAITING_TO_BE_ANALYZED) + GameMain.clue_manager.getToBeAanalyzedCount(ClueObject.ANALYZE_STATE.CLUE_PRINTED);
        CluesComputed = GameMain.clue_manager.getToBeAanalyzedCount(ClueObject.ANALYZE_STATE.CLUE_PRINTED);

        float perCluefactor = 100f / (2 * TotalClues);

        Progress = perCluefactor * CluesInText + perCluefactor * CluesComputed;

        GameProgressBar.GetComponent<UISlider>().value = (Progress / 100);
        GameProgressText.text = ((int)Progress).ToString() + "%";
        GameProgressBar.GetComponent<UISlider>().ForceUpdate();
    }

    /// <summary>
    /// Decides whether AddClue may skip a clue that already exists. It returns false only when the
    /// note line named analyzedState exists and is empty, meaning the new level still has text to
    /// write. "0", a filled line, or no line of that name all return true.
    /// </summary>
    bool CheckAnalyzedState(GameObject clueGameObject, string analyzedState)
    {
        if (analyzedState == "0")
        {
            return true;
        }

        foreach (Transform child in clueGameObject.transform)
        {
            if (child.gameObject.name == "Result Text")
            {
                foreach (Transform grandChild in child)
                {
                    if (grandChild.gameObject.name == analyzedState)
                    {
                        if (grandChild.gameObject.GetComponent<UILabel>().text == string.Empty)
                        {
                            return false;
                        }
                        
                        return true;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Sends the board up and brings the analyzer in: plays the sound, locks the lever buttons,
    /// plays the board tween forward and shows the Analyzer screen. After the tween's duration, a
    /// named Invoke hides the board.
    /// </summary>
    public void NoticeBoardSlideUp()
    {
        Main.gui_manager.playSFX("SOUND_ANALYZER_BUTTON", false);
        Debug.Log("ON NoticeBoardSlideUp DISABLING BUTTONS");
        CaseFilesGUI.instance._leverPanel.DisableButtons();

        TweenPosition tp = GetComponent<TweenPosition>();
        tp.enabled = true;
        tp.PlayForward();
        Main.gui_manager.showUIScreen(Screens.Analyzer, true, true);
        Invoke("OnFinishedSlideUp", tp.duration);
    }

    public void OnFinishedSlideUp()
    {
        Main.gui_manager.HideNoticeBoard();
    }

    /// <summary>
    /// The reverse of the slide-up: shows the board, stops the analyzer timers and plays the tween
    /// back. When it ends, OnFinishedSlideDown rebuilds from saved state, so clues moved to
    /// printing on the analyzer get queued.
    /// </summary>
    public void NoticeBoardSlideDown()
    {
        Debug.Log("ON NoticeBoardSlideDown DISABLING BUTTONS");
        Main.gui_manager.playSFX("SOUND_ANALYZER_BUTTON", false);
        CaseFilesGUI.instance._leverPanel.DisableButtons();

        Main.gui_manager.showUIScreen(Screens.NoticeBoard, true, true);
        TweenPosition tp = GetComponent<TweenPosition>();
        CaseFilesGUI.instance._analyzer.GetComponent<Analyzer>().DisableTimers();
        tp.PlayReverse();
        Invoke("OnFinishedSlideDown", tp.duration);
    }

    /// <summary>
    /// addtoPrinting runs before the analyzer is hidden. It resets printing to false and refills
    /// the queue, which lets FixedUpdate start the next print.
    /// </summary>
    public void OnFinishedSlideDown()
    {
        CheckForPrintingClues();
        Main.gui_manager.HideAnalyzer();
    }

    public void CheckForPrintingClues()
    {
        addtoPrinting();
        ProgressBar();
    }

    /// <summary>
    /// If the board already sits at its tween start, the event is sent at once; otherwise it is
    /// attached to the tween's finish.
    /// </summary>
    public void NoticeBoardToUI()
    {
        TweenPosition noticeBoardTween = GetComponent<TweenPosition>();
        if (transform.localPosition == noticeBoardTween.from)
        {
            sendEventOnUIto3D();
        }
        else
        {
            noticeBoardTween.AddOnFinished(new EventDelegate(new EventDelegate.Callback(sendEventOnUIto3D)));
        }
    }

    /// <summary>
    /// Reports the UI-to-3D click, then removes this callback from the tween's finish list so it
    /// fires once per request. The removal passes a newly built delegate for the same method.
    /// </summary>
    public void sendEventOnUIto3D()
    {
        CaseFilesGUI.instance.UITo3DClicked(NoticeBoardState.UIto3D);
        TweenPosition noticeTweenPosition = GetComponent<TweenPosition>();
        noticeTweenPosition.RemoveOnFinished(new EventDelegate(new EventDelegate.Callback(sendEventOnUIto3D)));
    }

    /// <summary>
    /// Compared with printQueue.Count in FixedUpdate, and reset to 0 when the two meet.
    /// </summary>
    int printIndex = 0;
    /// <summary>
    /// Starts one print from the head of the queue. It locks the lever buttons, shows the backdrop,
    /// places printClue at x -1500 with a slide tween to the centre, and hands TypingScript the
    /// clue id and up to three lines. It then calls AddClue with printAnimation true, which pins or
    /// updates the clue, sets the TypingScript destination and removes the head. The buttons are
    /// re-enabled before this method returns.
    /// </summary>
    void PrintClueFromQueue()
    {
        Debug.Log("ON PrintClueFromQueue DISABLING BUTTONS");
        CaseFilesGUI.instance._leverPanel.DisableButtons();

        Debug.Log(" PrintClueFromQueue BLACK BG OFF");
        blackBG.SetActive(true);

        printClue.transform.localScale = Vector3.one;
        printClue.transform.localPosition = new Vector3(-1500, 0, 0);
        printClue.GetComponent<TweenScale>().ResetToBeginning();
        // The scale tween is reset and disabled so only the slide plays, and the card starts at
        // scale 1.
        printClue.GetComponent<TweenScale>().enabled = false;
        printClue.GetComponent<TweenPosition>().ResetToBeginning();
        printClue.GetComponent<TweenPosition>().from = new Vector3(-1500, 0, 0);
        printClue.GetComponent<TweenPosition>().to = Vector3.zero;
        printClue.GetComponent<TweenPosition>().enabled = true;
        // requirementsID is first given the stored value; below, it is replaced with that value
        // plus one.
        printClue.GetComponent<TypingScript>().clueID = printQueue[0].id;

        printClue.GetComponent<TypingScript>().requirementsID = printQueue[0].requirementsID;
        printClue.SetActive(true);

        for (int i = 0; i < GameMain.clue_manager.clue_list.Count; i++)
        {
            if (GameMain.clue_manager.clue_list[i].config.id == printQueue[0].id)
            {
                printClue.GetComponent<UISprite>().spriteName = GameMain.clue_manager.clue_list[i].config.instance_name;
            }
        }
        // Restores the analysis level that the queue stored minus one. For example, a stored "1"
        // gives "2", so text1 and text2 are set. Lines are read by key from resultText, and the
        // indexer throws if a needed key is missing.
        string requirementsIDPlusOne = (int.Parse(printQueue[0].requirementsID) + 1).ToString();
        printClue.GetComponent<TypingScript>().requirementsID = requirementsIDPlusOne;
        int lineCount = int.Parse(requirementsIDPlusOne);
        if (lineCount >= 1)
        {
            printClue.GetComponent<TypingScript>().text1 = printQueue[0].resultText["1"];
        }
        if (lineCount >= 2)
        {
            printClue.GetComponent<TypingScript>().text2 = printQueue[0].resultText["2"];
        }
        if (lineCount == 3)
        {
            printClue.GetComponent<TypingScript>().text3 = printQueue[0].resultText["3"];
        }
        // AddClue names and finds the clue object from currentClueID, so the queued id is assigned
        // first.
        currentClueID = printQueue[0].id;
        AddClue(ClueCategory(printQueue[0].clueCategory), printQueue[0].clueNumber, printQueue[0].resultText, (int.Parse(printQueue[0].requirementsID) + 1).ToString(), true);

        Debug.Log("ON PrintClueFromQueue ENABLING BUTTONS");
        CaseFilesGUI.instance._leverPanel.EnableButtons();
    }

    /// <summary>
    /// Builds a queue entry. requirementsID must be numeric and is stored one lower; for example,
    /// "3" becomes "2".
    /// </summary>
    void AddClueToQueue(string clueCategoryIndex, string clueID, Dictionary<string, string> resultText,
        string requirementsID, InventoryObject.ITEM_SUB_CATEGORY clueCategory)
    {
        CluePrint clue;
        clue = new CluePrint();
        clue.clueNumber = clueCategoryIndex;
        clue.id = clueID;
        clue.requirementsID = (int.Parse(requirementsID) - 1).ToString();
        clue.clueCategory = clueCategory;
        clue.resultText = resultText;
        printQueue.Add(clue);
    }

    /// <summary>
    /// Undoes the transparency AddClue applies to a newly pinned printed clue, so the clue appears
    /// when the print is complete.
    /// </summary>
    public void makeClueVisible()
    {
        UISprite s = printedClue.GetComponent<UISprite>();
        if (s != null)
        {
            s.color = Color.white;
        }
    }

    /// <summary>
    /// Next slot number for a category: one plus the number of direct children whose names contain
    /// the prefix. For example, children "ma12" and "ma15" make "ma" return "3". It is called
    /// before the new clue is added, so the first clue of a category gets "1".
    /// </summary>
    private string ClueNumber(InventoryObject.ITEM_SUB_CATEGORY category)
    {
        String clueCategory = ClueCategory(category);
        int clueCategoryCount = 1;
        foreach (Transform child in transform)
        {
            if (child.gameObject.name.Contains(clueCategory))
            {
                clueCategoryCount++;
            }
        }
        CustomDebug.Log("******* ClueNumber" + clueCategoryCount);
        return clueCategoryCount.ToString();
    }

    /// <summary>
    /// This prefix is shared by object names, XML objPath values such as "ma_ph_1" and "ma_no_1",
    /// CategoryNumber and HeadingName. Any other sub-category gives an empty string.
    /// </summary>
    private string ClueCategory(InventoryObject.ITEM_SUB_CATEGORY category)
    {

        switch (category)
        {
            case InventoryObject.ITEM_SUB_CATEGORY.SUSPECT:
                return "char";

            case InventoryObject.ITEM_SUB_CATEGORY.MARIA_SCENE:
                return "ma";

            case InventoryObject.ITEM_SUB_CATEGORY.ELISE_SCENE:
                return "eli";

            case InventoryObject.ITEM_SUB_CATEGORY.HOSPITAL_SCENE:
                return "hos";

            case InventoryObject.ITEM_SUB_CATEGORY.DANTE_SCENE:
                return "dan";

            case InventoryObject.ITEM_SUB_CATEGORY.PRINCIPAL_SCENE:
                return "pri";

            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Maps a prefix back to its sub-category and returns the label of the map_cache entry whose
    /// instance_name equals the enum's name. An unknown prefix, or no matching entry, gives an
    /// empty string.
    /// </summary>
    private string HeadingName(string category)
    {
        InventoryObject.ITEM_SUB_CATEGORY categoryEnum = InventoryObject.ITEM_SUB_CATEGORY.MARIA_SCENE;
        switch (category)
        {
            case ("char"):
                categoryEnum = InventoryObject.ITEM_SUB_CATEGORY.SUSPECT;
                break;
            case ("ma"):
                categoryEnum = InventoryObject.ITEM_SUB_CATEGORY.MARIA_SCENE;
                break;
            case ("eli"):
                categoryEnum = InventoryObject.ITEM_SUB_CATEGORY.ELISE_SCENE;
                break;
            case ("hos"):
                categoryEnum = InventoryObject.ITEM_SUB_CATEGORY.HOSPITAL_SCENE;
                break;
            case ("dan"):
                categoryEnum = InventoryObject.ITEM_SUB_CATEGORY.DANTE_SCENE;
                break;
            case ("pri"):
                categoryEnum = InventoryObject.ITEM_SUB_CATEGORY.PRINCIPAL_SCENE;
                break;
            default:
                return string.Empty;
        }
        foreach (KeyValuePair<string, MapConfig> kp in GameMain.game_resource_cache.map_cache)
        {
            if (kp.Value.instance_name == categoryEnum.ToString())
            {
                return kp.Value.label;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Numbers the prefixes 1 to 6 for the XML heading nodes "heading_1" to "heading_6".
    /// </summary>
    private string CategoryNumber(string category)
    {
        switch (category)
        {
            case ("char"):
                return "1";

            case ("ma"):
                return "2";

            case ("eli"):
                return "3";

            case ("hos"):
                return "4";

            case ("dan"):
                return "5";

            case ("pri"):
                return "6";

            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Turns the sprite and the sprite animation back on for every child of each matched clue's
    /// "Polaroid" child. Each of those children must have both components, and ClueMatch must have
    /// set clueMatch1 and clueMatch2 first.
    /// </summary>
    public void ZoomedOut()
    {
        foreach (Transform child in clueMatch1.transform)
        {
            if (child.gameObject.name == "Polaroid")
            {
                foreach (Transform grandChild in child)
                {
                    grandChild.gameObject.GetComponent<UISprite>().enabled = true;
                    grandChild.gameObject.GetComponent<UISpriteAnimation>().enabled = true;
                }
            }
        }
        foreach (Transform child in clueMatch2.transform)
        {
            if (child.gameObject.name == "Polaroid")
            {
                foreach (Transform grandChild in child)
                {
                    grandChild.gameObject.GetComponent<UISprite>().enabled = true;
                    grandChild.gameObject.GetComponent<UISpriteAnimation>().enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Last blink stage, called each time clueMatchedText's colour tween finishes. Calls at counts
    /// 0 to 4 replay the tween. The sixth call, at count 5, detaches itself, zooms the matched
    /// clues back with ClueMatch(zoom false) and hides the text.
    /// </summary>
    public void ClueMatchedBlink()
    {
        if (clueMatchedBlinkCount < 5)
        {
            clueMatchedText.GetComponent<TweenColor>().ResetToBeginning();
            clueMatchedText.GetComponent<TweenColor>().PlayForward();
        }
        else
        {
            clueMatchedText.GetComponent<TweenColor>().RemoveOnFinished(clueFinishedDelegate);
            ClueMatch(clue_id_1, state_1, clue_id_2, state_2, false);
            clueMatchedText.SetActive(false);
        }
        clueMatchedBlinkCount++;
    }

    /// <summary>
    /// Middle stage, called when textMatch1's tween finishes. It replays five times, then hands
    /// clueMatchedText's finish list to ClueMatchedBlink and shows that text, which starts the last
    /// stage.
    /// </summary>
    public void TextBlinkCounter()
    {
        if (textBlinkCount < 5)
        {
            textMatch1.GetComponent<TweenColor>().ResetToBeginning();
            textMatch1.GetComponent<TweenColor>().PlayForward();
        }
        else
        {
            textMatch1.GetComponent<TweenColor>().RemoveOnFinished(clueFinishedDelegate);
            List<EventDelegate> eventDelegateList = new List<EventDelegate>();
            clueFinishedDelegate = new EventDelegate();
            clueFinishedDelegate.target = GetComponent<NoticeBoard>();
            clueFinishedDelegate.methodName = "ClueMatchedBlink";
            eventDelegateList.Add(clueFinishedDelegate);
            clueMatchedText.GetComponent<TweenColor>().onFinished = eventDelegateList;
            clueMatchedText.SetActive(true);
        }
        textBlinkCount++;
    }

    /// <summary>
    /// First text stage. Adds a white-to-green TweenColor to line "2" of clueMatch1's note and
    /// points that tween's finish at TextBlinkCounter. ClueMatch must have set clueMatch1 first.
    /// </summary>
    public void TextBlink()
    {
        foreach (Transform child in clueMatch1.transform)
        {
            if (child.gameObject.name == "Result Text")
            {
                foreach (Transform grandChild in child)
                {
                    if (grandChild.gameObject.name == "2")
                    {
                        grandChild.gameObject.AddComponent<TweenColor>();
                        grandChild.gameObject.GetComponent<TweenColor>().from = UnityEngine.Color.white;
                        grandChild.gameObject.GetComponent<TweenColor>().to = UnityEngine.Color.green;
                        grandChild.gameObject.GetComponent<TweenColor>().enabled = true;
                        List<EventDelegate> eventDelegateList = new List<EventDelegate>();
                        clueFinishedDelegate = new EventDelegate();
                        clueFinishedDelegate.target = GetComponent<NoticeBoard>();
                        clueFinishedDelegate.methodName = "TextBlinkCounter";
                        eventDelegateList.Add(clueFinishedDelegate);
                        grandChild.gameObject.GetComponent<TweenColor>().onFinished = eventDelegateList;
                        textMatch1 = grandChild.gameObject;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Entry point of the blink chain: TextBlink runs when clueMatchedText's tween finishes.
    /// textBlinkCount is reset so the middle stage counts from 0.
    /// </summary>
    public void ClueMatched()
    {
        List<EventDelegate> eventDelegateList = new List<EventDelegate>();
        clueFinishedDelegate = new EventDelegate();
        clueFinishedDelegate.target = GetComponent<NoticeBoard>();
        clueFinishedDelegate.methodName = "TextBlink";
        eventDelegateList.Add(clueFinishedDelegate);
        textBlinkCount = 0;
        clueMatchedText.GetComponent<TweenColor>().onFinished = eventDelegateList;
        clueMatchedText.SetActive(true);
    }

    /// <summary>
    /// Zoom-in form of ClueMatch, called by addtoPrinting.
    /// </summary>
    public void ClueMatchAnimation(string clue1_id, string state1, string clue2_id, string state2)
    {
        ClueMatch(clue1_id, state1, clue2_id, state2, true);
    }

    /// <summary>
    /// With zoom true, the two clues whose sprite names match the ids' instance_name grow from 0.2
    /// to 0.8 and move to (-400, 80) and (200, 80) over one second. Their depths rise to 6 through
    /// 9, the line named after each state loops between blue and red, and the match text appears.
    /// With zoom false, the same clues shrink back, drop to depths 2 through 5 and reverse to their
    /// board positions, with ZoomFinished and AnimationFinish attached for when they land.
    /// CaseFilesGUI is told Started at once.
    /// </summary>
    public void ClueMatch(string clue1_id, string state1, string clue2_id, string state2, bool zoom)
    {
        clueList = new List<GameObject>();

        clue_id_1 = clue1_id;
        clue_id_2 = clue2_id;

        state_1 = state1;
        state_2 = state2;
        CaseFilesGUI.instance.ClueMatchedState(clue_id_1, clue_id_2, state_1, state_2, ClueMatchedStates.Started);

        float time = 1f;
        clueMatchedBlinkCount = 0;
        string clue1 = string.Empty;
        string clue2 = string.Empty;

        // A full scan; if several entries share an id, the last one's instance_name wins.
        for (int i = 0; i < GameMain.clue_manager.clue_list.Count; i++)
        {
            if (GameMain.clue_manager.clue_list[i].config.id == clue1_id)
            {
                clue1 = GameMain.clue_manager.clue_list[i].config.instance_name;
            }
            if (GameMain.clue_manager.clue_list[i].config.id == clue2_id)
            {
                clue2 = GameMain.clue_manager.clue_list[i].config.instance_name;
            }
        }

        foreach (Transform child in this.transform)
        {
            // "Print Clue", "Label", "WallBG" and children without a UISprite are never matched or
            // rescaled.
            if (child.gameObject.name != "Print Clue" && child.gameObject.name != "Label" &&
                child.gameObject.name != "WallBG" &&
                child.gameObject.GetComponent<UISprite>() != null)
            {
                if (child.gameObject.GetComponent<UISprite>().spriteName == clue1)
                {
                    clueMatch1 = child.gameObject;
                    clueList.Add(clueMatch1);
                }
                if (child.gameObject.GetComponent<UISprite>().spriteName == clue2)
                {
                    clueMatch2 = child.gameObject;
                    clueList.Add(clueMatch2);
                }

                // Called for each qualifying child with the list collected so far, so each matched
                // clue loses interaction as soon as it is found.
                CaseFilesGUI.instance.InteractGameObjects(clueList, false);

                // Clues are matched by sprite name, so any board clue that shares one of the two
                // instance names is treated as matched too.
                if (child.gameObject.GetComponent<UISprite>().spriteName == clue1 ||
                    child.gameObject.GetComponent<UISprite>().spriteName == clue2)
                {
                    child.GetComponent<UIWidget>().depth = defaultDepthZoomedClues;
                    child.gameObject.GetComponent<TweenScale>().ResetToBeginning();
                    if (zoom)
                    {
                        child.gameObject.GetComponent<TweenScale>().from = new Vector3(0.2f, 0.2f, 0.2f);
                        child.gameObject.GetComponent<TweenScale>().to = new Vector3(0.8f, 0.8f, 0.8f);
                        child.gameObject.GetComponent<TweenScale>().duration = time;
                        child.gameObject.GetComponent<TweenScale>().PlayForward();
                        if (child.gameObject.GetComponent<UISprite>().spriteName == clue1)
                        {
                            // Clears finish handlers left by an earlier zoom-out, so that arriving
                            // at the zoomed spot runs neither ZoomFinished nor AnimationFinish.
                            // The removal passes new delegates for the same methods.
                            child.GetComponent<TweenPosition>().RemoveOnFinished(new EventDelegate(GetComponent<NoticeBoard>(), "ZoomFinished"));
                            child.GetComponent<TweenPosition>().RemoveOnFinished(new EventDelegate(GetComponent<NoticeBoard>(), "AnimationFinish"));
                            // from is set to the current board position, which the zoom-out's
                            // PlayReverse later returns to.
                            child.GetComponent<TweenPosition>().from = child.transform.localPosition;
                            child.GetComponent<TweenPosition>().to = new Vector3(-400, 80, 0);
                            child.GetComponent<TweenPosition>().duration = time;
                            child.GetComponent<TweenPosition>().enabled = true;
                            child.GetComponent<TweenPosition>().PlayForward();
                            foreach (Transform grandChild in child)
                            {
                                if (grandChild.name == "Sprite")
                                {
                                    grandChild.GetComponent<UIWidget>().depth = defaultDepthZoomedClues + 1;
                                }
                                if (grandChild.name == "Result Text")
                                {
                                    grandChild.GetComponent<UIWidget>().depth = defaultDepthZoomedClues + 2;
                                    foreach (Transform greatGrandChild in grandChild)
                                    {
                                        greatGrandChild.GetComponent<UIWidget>().depth = defaultDepthZoomedClues + 3;
                                        if (greatGrandChild.name == state1)
                                        {
                                            textClueMatch1 = greatGrandChild.gameObject;
                                            if (textClueMatch1.GetComponent<TweenColor>() == null)
                                            {
                                                textClueMatch1.AddComponent<TweenColor>();
                                            }
                                            TweenColor colorTween = textClueMatch1.GetComponent<TweenColor>();
                                            // Loops between blue and red every 0.3 s to mark the
                                            // matched line of the first clue.
                                            colorTween.from = new Color(0.01f, 0.09f, 1f);
                                            colorTween.to = new Color(0.82f, 0f, 0.01f);
                                            colorTween.duration = 0.3f;
                                            colorTween.enabled = false;
                                            colorTween.enabled = true;
                                            colorTween.style = UITweener.Style.Loop;
                                            colorTween.PlayForward();
                                        }
                                    }

                                }
                            }
                        }
                        else
                        {
                            child.GetComponent<TweenPosition>().RemoveOnFinished(new EventDelegate(GetComponent<NoticeBoard>(), "ZoomFinished"));
                            child.GetComponent<TweenPosition>().RemoveOnFinished(new EventDelegate(GetComponent<NoticeBoard>(), "AnimationFinish"));
                            child.GetComponent<TweenPosition>().from = child.transform.localPosition;
                            child.GetComponent<TweenPosition>().to = new Vector3(200, 80, 0);
                            child.GetComponent<TweenPosition>().duration = time;
                            child.GetComponent<TweenPosition>().enabled = true;
                            child.GetComponent<TweenPosition>().PlayForward();
                            child.GetComponent<UIWidget>().depth = defaultDepthZoomedClues;
                            foreach (Transform grandChild in child)
                            {
                                if (grandChild.name == "Sprite")
                                {
                                    grandChild.GetComponent<UIWidget>().depth = defaultDepthZoomedClues+1;
                                }
                                if (grandChild.name == "Result Text")
                                {
                                    grandChild.GetComponent<UIWidget>().depth = defaultDepthZoomedClues+2;
                                    foreach (Transform greatGrandChild in grandChild)
                                    {
                                        greatGrandChild.GetComponent<UIWidget>().depth = defaultDepthZoomedClues+3;
                                        if (greatGrandChild.name == state2)
                                        {
                                            textClueMatch2 = greatGrandChild.gameObject;
                                            if (textClueMatch2.GetComponent<TweenColor>() == null)
                                            {
                                                textClueMatch2.AddComponent<TweenColor>();
                                            }
                                            TweenColor colorTween = textClueMatch2.GetComponent<TweenColor>();
                                            colorTween.from = new Color(0.01f, 0.09f, 1f);
                                            colorTween.to = new Color(0.82f, 0f, 0.01f);
                                            colorTween.duration = 0.3f;
                                            colorTween.enabled = false;
                                            // Schedules textMatchInClues 3 s after the second clue
                                            // starts zooming; that method stops both colour loops
                                            // and reports Zoomed.
                                            Invoke("textMatchInClues", 3f);
                                            colorTween.enabled = true;
                                            colorTween.style = UITweener.Style.Loop;
                                            
                                            colorTween.PlayForward();
                                        }
                                    }
                                    
                                }
                            }
                        }
                        // Shows the match text and enables its colour tween. When ClueMatched has
                        // set the text's finish list, this starts the blink chain.
                        clueMatchedText.SetActive(true);
                        clueMatchedText.GetComponent<TweenColor>().enabled = true;

                    }
                    else
                    {
                        // Snaps the clue to 0.8 before tweening it down to 0.2, so the shrink
                        // starts from the zoomed size even if the earlier tween had not finished.
                        child.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                        child.gameObject.GetComponent<TweenScale>().to = new Vector3(0.2f, 0.2f, 0.2f);
                        child.gameObject.GetComponent<TweenScale>().from = new Vector3(0.8f, 0.8f, 0.8f);
                        child.gameObject.GetComponent<TweenScale>().delay = 0f;
                        child.gameObject.GetComponent<TweenScale>().duration = time;
                        child.gameObject.GetComponent<TweenScale>().PlayForward();
                        child.GetComponent<UIWidget>().depth = defaultDepthClues;
                        foreach (Transform grandChild in child)
                        {
                            if (grandChild.name == "Sprite")
                            {
                                grandChild.GetComponent<UIWidget>().depth = defaultDepthClues+1;
                            }
                            if (grandChild.name == "Result Text")
                            {
                                grandChild.GetComponent<UIWidget>().depth = defaultDepthClues+2;
                                foreach (Transform greatGrandChild in grandChild)
                                {
                                    greatGrandChild.GetComponent<UIWidget>().depth = defaultDepthClues+3;
                                }
                            }
                        }

                        // PlayReverse runs the position tween from its current point back to from,
                        // the board position captured when the zoom began. The clue object is
                        // passed as the parameter so ZoomFinished and AnimationFinish know which
                        // clue landed.
                        if (child.gameObject.GetComponent<UISprite>().spriteName == clue1)
                        {
                            child.gameObject.GetComponent<TweenPosition>().enabled = true;
                            child.gameObject.GetComponent<TweenPosition>().duration = time;
                            child.gameObject.GetComponent<TweenPosition>().PlayReverse();
                            EventDelegate zoomFinishedDelegate = new EventDelegate(GetComponent<NoticeBoard>(), "ZoomFinished");
                            zoomFinishedDelegate.parameters[0] = new EventDelegate.Parameter(clueMatch1);
                            child.GetComponent<TweenPosition>().AddOnFinished(zoomFinishedDelegate);
                            EventDelegate animationFinishDelegate = new EventDelegate(GetComponent<NoticeBoard>(), "AnimationFinish");
                            animationFinishDelegate.parameters[0] = new EventDelegate.Parameter(clueMatch1);
                            child.GetComponent<TweenPosition>().AddOnFinished(animationFinishDelegate);
                        }
                        else
                        {
                            child.gameObject.GetComponent<TweenPosition>().enabled = true;
                            child.gameObject.GetComponent<TweenPosition>().duration = time;
                            child.gameObject.GetComponent<TweenPosition>().PlayReverse();
                            EventDelegate zoomFinishedDelegate = new EventDelegate(GetComponent<NoticeBoard>(), "ZoomFinished");
                            zoomFinishedDelegate.parameters[0] = new EventDelegate.Parameter(clueMatch2);
                            child.GetComponent<TweenPosition>().AddOnFinished(zoomFinishedDelegate);
                            EventDelegate animationFinishDelegate = new EventDelegate(GetComponent<NoticeBoard>(), "AnimationFinish");
                            animationFinishDelegate.parameters[0] = new EventDelegate.Parameter(clueMatch2);
                            child.GetComponent<TweenPosition>().AddOnFinished(animationFinishDelegate);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs when a matched clue lands back on the board. It removes itself and resets the tween
    /// target to the normal zoom spot (0, 80, 0) for later clicks. Once the second clue lands, it
    /// reports Finished and re-enables interaction. Objects three levels below the clue (the
    /// children of its grandchildren) are destroyed, and the match text is hidden.
    /// </summary>
    public void AnimationFinish(GameObject clue)
    {
        clue.GetComponent<TweenPosition>().RemoveOnFinished(new EventDelegate(GetComponent<NoticeBoard>(), "AnimationFinish"));
        clue.GetComponent<TweenPosition>().to = new Vector3(0, 80, 0);
        // The comparison is by name, so the two clues' object names from AddClue (prefix plus id)
        // must differ.
        if (clue.name == clueMatch2.name)
        {
            CaseFilesGUI.instance.ClueMatchedState(clue_id_1, clue_id_2, state_1, state_2, ClueMatchedStates.Finished);
            CaseFilesGUI.instance.InteractGameObjects(clueList, true);
        }
        foreach (Transform child in clue.transform)
        {
            foreach (Transform grandChild in child)
            {
                foreach (Transform greatGrandChild in grandChild)
                {
                    Destroy(greatGrandChild.gameObject);
                }
            }
        }
        if (clueMatchedText.activeSelf == true)
        {
            clueMatchedText.SetActive(false);
        }
    }

    /// <summary>
    /// Stops the match early: zooms both clues back and stops the two colour loops. A zoom-in
    /// ClueMatch must already have set textClueMatch1 and textClueMatch2.
    /// </summary>
    public void OnClueMatchAnimationStops()
    {
        ClueMatch(clue_id_1, state_1, clue_id_2, state_2, false);
        textClueMatch1.GetComponent<TweenColor>().enabled = false;
        textClueMatch2.GetComponent<TweenColor>().enabled = false;
    }

    public void textMatchStop()
    {
        textClueMatch1.GetComponent<TweenColor>().enabled = false;
        textClueMatch2.GetComponent<TweenColor>().enabled = false;
    }

    /// <summary>
    /// Invoked 3 s after a zoom-in. CancelInvoke with no argument cancels every pending Invoke on
    /// this component, including pending slide callbacks and the one OnDisable schedules, before
    /// the colour loops are reset and stopped and Zoomed is reported.
    /// </summary>
    public void textMatchInClues()
    {
        CancelInvoke();
        textClueMatch1.GetComponent<TweenColor>().ResetToBeginning();
        textClueMatch2.GetComponent<TweenColor>().ResetToBeginning();
        textClueMatch1.GetComponent<TweenColor>().enabled = false;
        textClueMatch2.GetComponent<TweenColor>().enabled = false;
        CaseFilesGUI.instance.ClueMatchedState(clue_id_1, clue_id_2, state_1, state_2, ClueMatchedStates.Zoomed);
    }

    /// <summary>
    /// Pins one clue or updates it. category is a prefix from ClueCategory and count is its slot
    /// from ClueNumber. For "ma" and "3", the XML nodes are "ma_ph_3" for the photo and "ma_no_3"
    /// for the note, and the object is named "ma" plus currentClueID. A new clue gets a photo, a
    /// note parented under it and, for slot "1", a category heading. With printAnimation true the
    /// clue is the print target, and the queue head is consumed.
    /// </summary>
    private void AddClue(string category, string count, Dictionary<string, string> resultText, string analyzedState, bool printAnimation)
    {
        string clueName = category + "_ph_" + count;
        string resultPic = category + "_no_" + count;
        // GameObject.Find searches the whole scene for active objects, so this name must be unique
        // and the clue must be active to be found.
        string clueObjectName = category + "" + currentClueID;
        CustomDebug.Log("Temp Clue Photo Name " + clueObjectName);

        // If this clue is already on the board, nothing is instantiated. CheckAnalyzedState
        // returns true when the label for analyzedState already has text, and then there is
        // nothing new to show, unless this is a print, which must still take its queue entry.
        if (UnityEngine.GameObject.Find(clueObjectName))
        {
            if (!printAnimation && CheckAnalyzedState(UnityEngine.GameObject.Find(clueObjectName), analyzedState))
            {
                return;
            }
            // This branch fills in the result lines up to analyzedState on a clue that is already
            // pinned, and sends the print animation to its existing position. It also removes the head of
            // printQueue, so every print request consumes exactly one queue entry.
            if (printAnimation)
            {
                GameObject clue = UnityEngine.GameObject.Find(clueObjectName);
                printedClue = clue;
                foreach (Transform child in clue.transform)
                {
                    // Lines up to the level get the result text in LineOWrite, blue, at size 35.
                    // For example, level "2" fills "1" and "2" and leaves "3" as it was. Every
                    // line's name must parse as an int.
                    int lineCount = int.Parse(analyzedState);
                    if (child.gameObject.name == "Result Text")
                    {
                        foreach (Transform grandChild in child)
                        {
                            int lineNumber = int.Parse(grandChild.gameObject.name);
                            if (lineNumber <= lineCount)
                            {
                                grandChild.gameObject.GetComponent<UILabel>().text = resultText[grandChild.gameObject.name];
                                grandChild.gameObject.GetComponent<UILabel>().trueTypeFont = LineOWrite;
                                grandChild.gameObject.GetComponent<UILabel>().color = new Color(0, 0, 1);
                                grandChild.gameObject.GetComponent<UILabel>().fontSize = 35;
                            }
                        }
                    }
                }
                // TypingScript flies the card to the existing clue's board position.
                printClue.GetComponent<TypingScript>().finalDestination = GameObject.Find(clueObjectName).transform.localPosition;
                for (int i = 0; i < GameMain.clue_manager.clue_list.Count; i++)
                {
                    if (GameMain.clue_manager.clue_list[i].config.id == printQueue[0].id)
                    {
                        printClue.GetComponent<UISprite>().spriteName = GameMain.clue_manager.clue_list[i].config.instance_name;
                    }
                }
                printQueue.RemoveAt(0);
                return;
            }
            return;
        }

        // The XML is loaded from Resources and parsed on every call that pins a new clue. Each
        // other/sp node carries objPath, x, y and rot.
        XmlDocument xmlReader = new XmlDocument();
        TextAsset textAsset = (TextAsset)Resources.Load("notice_board_cordinates_updated", typeof(TextAsset));
        xmlReader.LoadXml(textAsset.text);

        XmlNodeList correspondingClueCordinates = xmlReader.SelectNodes("other/sp");

        foreach (XmlElement node in correspondingClueCordinates)
        {
            string id = node.GetAttribute("objPath");
            // Paths of five characters or fewer are skipped.
            if (id.Length > 5)
            {
                if (id == clueName)
                {
                    Vector3 clueCordinates;
                    // x from 0 to 100 becomes -800 to 800 and y from 0 to 100 becomes 450 to -450,
                    // then both are scaled by 1.2. For example, x 60 and y 20 give 160 × 1.2 = 192
                    // and 270 × 1.2 = 324.
                    clueCordinates.x = 16 * (float.Parse(node.GetAttribute("x"))) - 800;
                    clueCordinates.y = 450 - 9 * (float.Parse(node.GetAttribute("y")));
                    clueCordinates.z = 0;
                    clueCordinates.x = clueCordinates.x * 1.2f;
                    clueCordinates.y = clueCordinates.y * 1.2f;
                    Vector3 clueRotation;
                    clueRotation.x = 0;
                    clueRotation.y = 0;
                    clueRotation.z = -(float.Parse(node.GetAttribute("rot")));
                    // Instantiate takes a world position. The local position is set again after
                    // parenting, below, so the clue lands at board coordinates.
                    GameObject clueObject = (GameObject)Instantiate(cluePrefab, clueCordinates, Quaternion.identity);
                    for (int i = 0; i < GameMain.clue_manager.clue_list.Count; i++)
                    {
                        if (GameMain.clue_manager.clue_list[i].config.id == currentClueID)
                        {
                            // Every button state uses the same sprite, so the button shows no
                            // sprite change when hovered or pressed.
                            clueObject.GetComponent<UISprite>().spriteName = GameMain.clue_manager.clue_list[i].config.instance_name;
                            clueObject.GetComponent<UIButton>().normalSprite = GameMain.clue_manager.clue_list[i].config.instance_name;
                            clueObject.GetComponent<UIButton>().hoverSprite = GameMain.clue_manager.clue_list[i].config.instance_name;
                            clueObject.GetComponent<UIButton>().pressedSprite = GameMain.clue_manager.clue_list[i].config.instance_name;
                            clueObject.GetComponent<UIButton>().disabledSprite = GameMain.clue_manager.clue_list[i].config.instance_name;
                        }
                    }
                    LastClue = clueObject;
                    clueObject.name = clueObjectName;
                    clueObject.transform.parent = gameObject.transform;
                    // Board scale is 0.2; ZoomClue scales a clue to 1 and ClueMatch to 0.8.
                    clueObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                    clueObject.transform.localPosition = clueCordinates;
                    clueObject.transform.localEulerAngles = clueRotation;

                    // Rotation tween back to upright for zooming, left disabled until ZoomClue
                    // plays it. localEulerAngles reads back between 0 and 360, so angles above 20
                    // are shifted down by 360 to turn the short way. For example, rot 10 gives z
                    // -10, which reads back as 350, so from becomes -10 and the tween turns 10
                    // degrees.
                    TweenRotation tr = clueObject.AddComponent<TweenRotation>();
                    tr.from = clueObject.transform.localEulerAngles;
                    if (clueObject.transform.localEulerAngles.z > 20f)
                    {
                        float tempAngle = clueObject.transform.localEulerAngles.z - 360;
                        tr.from = new Vector3(clueObject.transform.localEulerAngles.x, clueObject.transform.localEulerAngles.y, tempAngle);
                    }
                    tr.to = Vector3.zero;
                    tr.duration = 1f;
                    tr.enabled = false;

                    // A click passes this clue object to ZoomClue.
                    List<EventDelegate> eventDelegateList = new List<EventDelegate>();
                    clueOnClickDelegate = new EventDelegate();
                    clueOnClickDelegate.methodName = "ZoomClue";
                    clueOnClickDelegate.target = GetComponent<NoticeBoard>();
                    EventDelegate.Parameter clickParameter = new EventDelegate.Parameter(clueObject, "clue");
                    clueOnClickDelegate.parameters[0] = clickParameter;
                    eventDelegateList.Add(clueOnClickDelegate);
                    clueObject.GetComponent<UIButton>().onClick = eventDelegateList;

                    // Zoom path from the board position to (0, 80, 0). ZoomClue plays it forward
                    // to zoom in and in reverse to return.
                    clueObject.GetComponent<TweenPosition>().from = clueObject.transform.localPosition;
                    clueObject.GetComponent<TweenPosition>().to = new Vector3(0, 80, 0);

                    // Print path for a new clue. TypingScript's destination is the board position,
                    // and the photo stays transparent until makeClueVisible, so it appears when
                    // the printed card arrives.
                    if (printAnimation)
                    {
                        printClue.GetComponent<TypingScript>().finalDestination = clueCordinates;
                        clueObject.GetComponent<UISprite>().color = UnityEngine.Color.clear;
                        printedClue = clueObject;
                        for (int i = 0; i < GameMain.clue_manager.clue_list.Count; i++)
                        {
                            if (GameMain.clue_manager.clue_list[i].config.id == printQueue[0].id)
                            {
                                printClue.GetComponent<UISprite>().spriteName = GameMain.clue_manager.clue_list[i].config.instance_name;
                            }
                        }
                        // Fills the lines found under the photo at this point. The note created
                        // from its own XML node, below, fills its lines again at size 30.
                        foreach (Transform child in clueObject.transform)
                        {
                            int lineCount = int.Parse(analyzedState);
                            if (child.gameObject.name == "Result Text")
                            {
                                foreach (Transform grandChild in child)
                                {
                                    int lineNumber = int.Parse(grandChild.gameObject.name);
                                    if (lineNumber <= lineCount)
                                    {
                                        grandChild.gameObject.GetComponent<UILabel>().text = resultText[grandChild.gameObject.name];
                                        grandChild.gameObject.GetComponent<UILabel>().trueTypeFont = LineOWrite;
                                        grandChild.gameObject.GetComponent<UILabel>().color = new Color(0, 0, 1);
                                        grandChild.gameObject.GetComponent<UILabel>().fontSize = 35;
                                    }
                                }
                            }
                        }

                        printQueue.RemoveAt(0);
                    }

                    // When the zoom tween finishes, in either direction, ZoomFinished runs for
                    // this clue.
                    List<EventDelegate> eventDelegateList2 = new List<EventDelegate>();
                    clueFinishedDelegate = new EventDelegate();
                    clueFinishedDelegate.methodName = "ZoomFinished";
                    clueFinishedDelegate.target = GetComponent<NoticeBoard>();
                    EventDelegate.Parameter zoomFinishedParameter = new EventDelegate.Parameter(clueObject);
                    // This assigns clickParameter, the click parameter, not zoomFinishedParameter. The
                    // ZoomFinished parameter therefore also refers to clueObject.
                    clueFinishedDelegate.parameters[0] = clickParameter;
                    eventDelegateList2.Add(clueFinishedDelegate);
                    clueObject.GetComponent<TweenPosition>().onFinished = eventDelegateList2;
                }
                // Note node. The photo must already exist, because the note is parented with
                // GameObject.Find(clueObjectName). In the XML, the "_ph_" node must therefore come
                // before the matching "_no_" node.
                if (id == resultPic)
                {
                    Vector3 clueCordinates;
                    clueCordinates.x = 16 * (float.Parse(node.GetAttribute("x"))) - 800;
                    clueCordinates.y = 450 - 9 * (float.Parse(node.GetAttribute("y")));
                    clueCordinates.z = 0;
                    clueCordinates.x = clueCordinates.x * 1.2f;
                    clueCordinates.y = clueCordinates.y * 1.2f;
                    Vector3 clueRotation;
                    clueRotation.x = 0;
                    clueRotation.y = 0;
                    clueRotation.z = -float.Parse(node.GetAttribute("rot"));
                    GameObject resultTextObject = (GameObject)Instantiate(clueNote1Prefab, clueCordinates, Quaternion.identity);
                    resultTextObject.name = "Result Text";
                    string parentName = clueObjectName;
                    resultTextObject.transform.parent = gameObject.transform;
                    resultTextObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                    resultTextObject.transform.localPosition = clueCordinates;
                    resultTextObject.transform.localEulerAngles = clueRotation;
                    // The note is first parented to the board so its board-space position and
                    // rotation can be set, then re-parented under the photo. Setting
                    // Transform.parent keeps world placement, so the note stays at its own XML
                    // position while moving with the clue.
                    resultTextObject.transform.parent = GameObject.Find(parentName).transform;
                    int lineCount = int.Parse(analyzedState);

                    TweenRotation tr = resultTextObject.AddComponent<TweenRotation>();
                    tr.from = resultTextObject.transform.localEulerAngles;
                    if (resultTextObject.transform.localEulerAngles.z > 20f)
                    {
                        float tempAngle = resultTextObject.transform.localEulerAngles.z - 360;
                        tr.from = new Vector3(resultTextObject.transform.localEulerAngles.x, resultTextObject.transform.localEulerAngles.y, tempAngle);
                    }
                    tr.to = Vector3.zero;
                    tr.duration = 1f;
                    tr.enabled = false;

                    // The note's paper follows the parent clue's category: SUSPECT_AND_VICTIM gets
                    // "paper_1_big" and any other category gets "paper_2_big".
                    for (int i = 0; i < GameMain.clue_manager.clue_list.Count; i++)
                    {
                        if (resultTextObject.transform.parent.GetComponent<UISprite>().spriteName == GameMain.clue_manager.clue_list[i].config.instance_name)
                        {
                            if (GameMain.clue_manager.clue_list[i].config.category == ClueObject.CLUE_CATEGORY.SUSPECT_AND_VICTIM)
                            {
                                resultTextObject.gameObject.GetComponent<UISprite>().spriteName = "paper_1_big";
                            }
                            else
                            {
                                resultTextObject.gameObject.GetComponent<UISprite>().spriteName = "paper_2_big";
                            }
                        }
                    }

                    // Every child of the note must be named with a number. Lines up to the level
                    // get text in LineOWrite, blue, at size 30; for example, level "3" fills "1",
                    // "2" and "3".
                    foreach (Transform child in resultTextObject.transform)
                    {
                        int lineNumber = int.Parse(child.gameObject.name);
                        if (lineNumber <= lineCount)
                        {
                            child.gameObject.GetComponent<UILabel>().text = resultText[child.gameObject.name];
                            child.gameObject.GetComponent<UILabel>().trueTypeFont = LineOWrite;
                            child.gameObject.GetComponent<UILabel>().color = new Color(0, 0, 1);
                            child.gameObject.GetComponent<UILabel>().fontSize = 30;
                        }
                    }
                }

                // Only the first clue of a category (slot "1") places the heading, from the node
                // "heading_" plus the category number, for example "heading_2" for "ma".
                if (count == "1" && id == "heading_" + CategoryNumber(category))
                {
                    Vector3 clueCordinates;
                    clueCordinates.x = 16 * (float.Parse(node.GetAttribute("x"))) - 800;
                    clueCordinates.y = 450 - 9 * (float.Parse(node.GetAttribute("y")));
                    clueCordinates.x = clueCordinates.x * 1.2f;
                    clueCordinates.y = clueCordinates.y * 1.2f;
                    clueCordinates.z = 0;
                    GameObject headingObject = (GameObject)Instantiate(headingPrefab, clueCordinates, Quaternion.identity);
                    // ResetClues finds the heading by this name.
                    headingObject.name = "Heading";
                    foreach (Transform child in headingObject.transform)
                    {
                        if (child.gameObject.name == "Label")
                        {
                            child.GetComponent<UILabel>().trueTypeFont = fontHel_Narrow;
                            child.GetComponent<UILabel>().fontSize = 28;
                            child.GetComponent<UILabel>().fontStyle = FontStyle.Normal;
                            child.GetComponent<UILabel>().floatSpacingX = 0;
                            child.gameObject.GetComponent<UILabel>().text = HeadingName(category);
                        }
                    }
                    // The heading is sized 249 × 56 at scale 1, and, as with the clues, its local
                    // position is set after parenting.
                    headingObject.transform.parent = gameObject.transform;
                    headingObject.GetComponent<UIWidget>().width = 249;
                    headingObject.GetComponent<UIWidget>().height = 56;
                    headingObject.transform.localScale = new Vector3(1, 1, 1);
                    headingObject.transform.localPosition = clueCordinates;
                }
            }
        }
    }

    /// <summary>
    /// State saved when a clue zooms, so its tilt can be restored. Only one clue is tracked at a
    /// time, which clueSelected enforces for clicks.
    /// </summary>
    private GameObject zoomedClue;
    private Vector3 zoomedParentRot;
    private Vector3 zoomedChildRot;
    /// <summary>
    /// Called when a clue's position tween ends. At x 0 the clue has reached the zoom spot and is
    /// set upright. Anywhere else it is back on the board: its tilt is restored, depths are reset
    /// to 2 for the clue, 3 for non-"Sprite" children with a UISprite and 4 for their labels, the
    /// selection is cleared and the backdrop hidden. Zoomed is reported first in both cases,
    /// followed by OnBoard on the return path.
    /// </summary>
    public void ZoomFinished(GameObject clue)
    {
        CaseFilesGUI.instance.NoticeBoardClue(NoticeBoardClueState.Zoomed);
        if (Mathf.Approximately(clue.transform.localPosition.x, 0))
        {
            CaseFilesGUI.instance.NoticeBoardClue(NoticeBoardClueState.Zoomed);
            ResetClueRotationWhileInZoom(clue);
        }
        else
        {
            SetClueRotationAfterZooming(clue);
            CaseFilesGUI.instance.NoticeBoardClue(NoticeBoardClueState.OnBoard);
            if (clue.name != "Print Clue")
            {
                clue.GetComponent<UISprite>().depth = defaultDepthClues;
            }
            foreach (Transform child in clue.transform)
            {
                if (child.gameObject.name != "Sprite")
                {
                    if (child.gameObject.GetComponent<UISprite>() != null)
                    {
                        child.gameObject.GetComponent<UISprite>().depth = defaultDepthClues + 1;
                    }

                    foreach (Transform grandChild in child)
                    {
                        if (grandChild.gameObject.GetComponent<UILabel>() != null)
                        {
                            grandChild.gameObject.GetComponent<UILabel>().depth = defaultDepthClues + 2;
                        }
                    }
                }
            }
            clueSelected = false;
            Debug.Log("ZoomFinished BLACK BG ON");
            blackBG.SetActive(false);
        }
    }

    /// <summary>
    /// Records the clue and the angles of the clue and its "Result Text" before the rotation tweens
    /// straighten them.
    /// </summary>
    private void SaveClueRotationBeforeZooming(GameObject clue)
    {
        zoomedClue = clue;
        zoomedParentRot = clue.transform.localEulerAngles;
        foreach (Transform child in clue.transform)
        {
            if (child.name == "Result Text")
            {
                zoomedChildRot = child.transform.localEulerAngles;
            }
        }
    }

    private void SetClueRotationAfterZooming(GameObject clue)
    {
        clue.transform.localEulerAngles = zoomedParentRot;
        foreach (Transform child in clue.transform)
        {
            if (child.name == "Result Text")
            {
                child.transform.localEulerAngles = zoomedChildRot;
            }
        }
    }

    /// <summary>
    /// Sets both angles to zero at the zoom spot, the same target the rotation tweens aim for.
    /// </summary>
    private void ResetClueRotationWhileInZoom(GameObject clue)
    {
        clue.transform.localEulerAngles = Vector3.zero;
        foreach (Transform child in clue.transform)
        {
            if (child.name == "Result Text")
            {
                child.transform.localEulerAngles = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Toggles zoom for a clicked clue. A clue at x 0 is already zoomed and is sent back: scale 1
    /// to 0.2, position and rotations reversed, "Sprite" child shown. A board clue zooms only if no
    /// other is selected: backdrop on, tilt saved, tweens forward to (0, 80, 0) at scale 1 and
    /// upright, depths raised by 4, "Sprite" child hidden. The raise is undone by ZoomFinished,
    /// which writes fixed depths, or by OnDisable.
    /// </summary>
    public void ZoomClue(GameObject clue)
    {
        CaseFilesGUI.instance.NoticeBoardClue(NoticeBoardClueState.Clicked);
        Main.gui_manager.playSFX("SOUND_CLUE_ZOOM", false); 
        if (Mathf.Approximately(clue.transform.localPosition.x, 0))
        {
            clue.gameObject.GetComponent<TweenScale>().ResetToBeginning();
            clue.gameObject.GetComponent<TweenScale>().to = new Vector3(0.2f, 0.2f, 0.2f);
            clue.gameObject.GetComponent<TweenScale>().from = new Vector3(1f, 1f, 1f);
            clue.gameObject.GetComponent<TweenPosition>().PlayReverse();
            clue.gameObject.GetComponent<TweenScale>().PlayForward();
            clue.gameObject.GetComponent<TweenRotation>().PlayReverse();

            foreach (Transform child in clue.transform)
            {
                if (child.transform.name == "Result Text")
                {
                    child.gameObject.GetComponent<TweenRotation>().PlayReverse();
                }
                if (child.transform.name == "Sprite")
                {
                    child.GetComponent<UISprite>().enabled = true;
                }

            }
        }
        else
        {
            if (clueSelected == false)
            {
                Debug.Log("clueSelectedBLACK BG ON");
                blackBG.SetActive(true);
                SaveClueRotationBeforeZooming(clue);
                clue.gameObject.GetComponent<TweenPosition>().PlayForward();
                clue.gameObject.GetComponent<TweenScale>().ResetToBeginning();
                clue.gameObject.GetComponent<TweenScale>().from = new Vector3(0.2f, 0.2f, 0.2f);
                clue.gameObject.GetComponent<TweenScale>().to = new Vector3(1f, 1f, 1f);
                clue.gameObject.GetComponent<TweenScale>().PlayForward();
                clue.gameObject.GetComponent<TweenRotation>().enabled = true;
                clue.gameObject.GetComponent<TweenRotation>().PlayForward();
                // Raising by 4 puts the clue above board clues at depths 2 to 5; a clue at 2
                // becomes 6.
                clue.gameObject.GetComponent<UISprite>().depth = clue.gameObject.GetComponent<UISprite>().depth + 4;
                foreach (Transform child in clue.transform)
                {
                    if (child.transform.name == "Result Text")
                    {
                        child.gameObject.GetComponent<TweenRotation>().enabled = true;
                        child.gameObject.GetComponent<TweenRotation>().PlayForward();
                    }
                    if (child.transform.name == "Sprite")
                    {
                        child.GetComponent<UISprite>().enabled = false;
                    }
                    if (child.gameObject.GetComponent<UISprite>() != null && child.gameObject.name != "Sprite")
                    {
                        child.gameObject.GetComponent<UISprite>().depth = child.gameObject.GetComponent<UISprite>().depth + 4;
                    }

                    foreach (Transform grandChild in child)
                    {
                        if (grandChild.gameObject.GetComponent<UILabel>() != null)
                        {
                            grandChild.gameObject.GetComponent<UILabel>().depth = grandChild.gameObject.GetComponent<UILabel>().depth + 4;
                        }
                    }
                }
                clueSelected = true;
            }
        }
    }

    /// <summary>
    /// Shows one of the fixed scene clues by number; numbers outside 20 to 25 do nothing.
    /// </summary>
    private void DisplayClue(int clue_id)
    {
        switch (clue_id)
        {
            case 20:
                Clue_20.SetActive(true);
                DisplayText(Clue_20, 0);
                break;

            case 21:
                Clue_21.SetActive(true);
                DisplayText(Clue_21, 1);
                break;

            case 22:
                Clue_22.SetActive(true);
                DisplayText(Clue_22, 2);
                break;

            case 23:
                Clue_23.SetActive(true);
                DisplayText(Clue_23, 3);
                break;

            case 24:
                Clue_24.SetActive(true);
                DisplayText(Clue_24, 4);
                break;

            case 25:
                Clue_25.SetActive(true);
                DisplayText(Clue_25, 5);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// clue_id here is an index into clue_list. In the "Text" child, lines are filled in order
    /// while their position is at most analyzed_state and cleared after that. With analyzed_state 2
    /// and three lines, the first two get clue_result "1" and "2" and the third is emptied.
    /// </summary>
    private void DisplayText(GameObject clue_object, int clue_id)
    {
        foreach (Transform child in clue_object.transform)
        {
            if (child.gameObject.name == "Text")
            {
                ClueObject.Clue this_clue = GameMain.clue_manager.clue_list[clue_id];
                int analyzed_state = int.Parse(this_clue.config.analyzed_state);
                Dictionary<string, string> clue_result = this_clue.config.clue_result;

                int counter = 1;
                foreach (Transform grand_child in child)
                {
                    if (analyzed_state >= counter)
                    {
                        grand_child.GetComponent<UILabel>().text = clue_result[counter.ToString()];
                    }
                    else
                    {
                        grand_child.GetComponent<UILabel>().text = string.Empty;

                    }
                    counter++;
                }
            }
        }
    }
    /// <summary>
    /// Set in Start. OnEnable checks it so that its board build happens only on the first
    /// activation.
    /// </summary>
    public bool started = false;

    void Start()
    {
        started = true;
    }

    void Update()
    {

    }
}
