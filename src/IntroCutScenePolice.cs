/*
 * Runs an intro cut scene from a camera object. Start plays the Camera animator state. showDialog
 * freezes that state, moves the main canvas camera and the player to match this camera, hands
 * control to the player and tells the scene manager, then waits for a NARRATION dialogue to
 * finish. That resumes the animation and switches back to this camera. onAnimationFinished clears
 * the cut scene flag and enables the case paper collider.
 */
using UnityEngine;
using System.Collections;

using Assets.Scripts.Com.Cyvalio.Engine.Gui;
using Assets.Scripts.Com.Cyvalio.Game.Core;

public class IntroCutScenePolice : MonoBehaviour
{
    private Animator animated_item;

    private float _animation_frame;

    // Use this for initialization
	void Start ()
    {
        // Start needs an Animator on this object, or the Play call throws.
        animated_item = gameObject.GetComponent<Animator>();
        animated_item.Play(Animator.StringToHash("Camera"));
        PlayFootstep();
	}

    public void onOpenPoliceDoor()
    {
        PoliceSceneLogic policeScene = Main.scene_manager.current_scene.gameObject.GetComponent<PoliceSceneLogic>();
    }

    public void oClosePoliceDoor()
    {
        PoliceSceneLogic policeScene = Main.scene_manager.current_scene.gameObject.GetComponent<PoliceSceneLogic>();
        policeScene.police_door.setAnimationState(INTERACTIVE_STATES.CLOSE);
    }

    private void pauseAnim()
    {
        // Pauses only while the Camera state is playing, and only then adds the dialogue listener,
        // so a call in any other state leaves nothing to resume it.
        if (animated_item.GetCurrentAnimatorStateInfo(0).IsName("Camera"))
        {
            animated_item.speed = 0.0f;
            
            _animation_frame = animated_item.GetCurrentAnimatorStateInfo(0).normalizedTime;

            Main.gui_manager.addEventListener(GUI_EVENT.DIALOGUE_COMPLETE.ToString(), onInvokeDialogueComplete);
        }
    }

    private void onInvokeDialogueComplete(BaseEvent evt, Hashtable values)
    {
        // The event arguments must hold a DIALOGUE_TYPE under dialogue_type; the cast throws if
        // the key is missing.
        DIALOGUE_TYPE dialog_type = (DIALOGUE_TYPE)evt.arguments["dialogue_type"];
        if (dialog_type == DIALOGUE_TYPE.NARRATION)
        {
            if (animated_item.GetCurrentAnimatorStateInfo(0).IsName("Camera"))
            {
                animated_item.speed = 1.0f;
            }

            // The listener removes itself, so each pause is resumed by one narration completion;
            // other dialogue types leave it registered and waiting.
            Main.gui_manager.removeEventListener(GUI_EVENT.DIALOGUE_COMPLETE.ToString(), onInvokeDialogueComplete);
            this.gameObject.GetComponent<Camera>().enabled = true;
    
            // scene_name is the value saved by the most recent showDialog call.
            if(scene_name == "scene_1")PlayFootstep();
            else StopFootstep();
                
            Main.main_canvas.enablePlayer(false);

        }
    }

    public void PlayFootstep()
    {
    }

    public void StopFootstep()
    {
    }

    private string scene_name;

    public void showDialog(string scene_name)
    {
        this.scene_name = scene_name;

        pauseAnim();

        // Keeps the main camera's own x, takes y and z from this camera, then copies its rotation
        // so the view carries over.
        Main.main_canvas.camera.transform.position = new Vector3(Main.main_canvas.camera.transform.position.x, this.gameObject.GetComponent<Camera>().transform.position.y, this.gameObject.GetComponent<Camera>().transform.position.z);
        Main.main_canvas.camera.transform.rotation = this.gameObject.GetComponent<Camera>().transform.rotation;

        //set player initila position
        Vector3 playerPosition = Main.main_canvas.player_controller.transform.position;
        // The player takes this camera's x and keeps its own y and z.
        Main.main_canvas.setPlayerinitialPosition(new Vector3(this.gameObject.GetComponent<Camera>().transform.position.x, playerPosition.y, playerPosition.z));

        this.gameObject.GetComponent<Camera>().enabled = false;
        //Re enable Player movemenst
        Main.main_canvas.enablePlayer(true);
        StopFootstep();

        Main.scene_manager.onCinematicPaused(scene_name);
    }

    public void onAnimationFinished()
    {
        Debug.Log("Animation Finished");
        Main.game_data.is_cut_scene_on = false;
        Main.main_canvas.camera.transform.position = new Vector3(Main.main_canvas.camera.transform.position.x, this.gameObject.GetComponent<Camera>().transform.position.y, this.gameObject.GetComponent<Camera>().transform.position.z);
        Main.main_canvas.camera.transform.rotation = this.gameObject.GetComponent<Camera>().transform.rotation;
        //set player initila position
        Vector3 playerPosition = Main.main_canvas.player_controller.transform.position;
        Main.main_canvas.setPlayerinitialPosition(new Vector3(this.gameObject.GetComponent<Camera>().transform.position.x, playerPosition.y, playerPosition.z));


        // GameObject.Find gives null when no active PL_CasePaper exists, and the next line would
        // then throw.
        GameObject case_paper_item = GameObject.Find("PL_CasePaper");

        case_paper_item.GetComponent<MeshCollider>().enabled = true;


        Main.main_canvas.enablePlayer(true);

        // pause cut scene
        Main.scene_manager.onCinematicPaused("scene_3");
    }
}
