/*
 * Plays a named Animator state on this object and turns it to face the main canvas camera every
 * frame; animationComplete then hides the object and destroys its parent.
 */
using UnityEngine;

public class HiddenObjectFoundAnimation : MonoBehaviour {

    private Animator animated_item;

    private string _animation_value;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        this.transform.LookAt(Main.main_canvas.camera.transform);
	}

    public void animationComplete()
    {
        this.gameObject.SetActive(false);

        Transform parent = this.gameObject.transform.parent;
        // Destroying the parent also removes this child object, so this has to be the last step.
        Destroy(parent.gameObject);
    }

    public void startAnimation()
    {
        setAnimationState("tv");
    }

    public void setAnimationState(string anim_val)
    {
        animated_item = this.gameObject.GetComponent<Animator>();
        if (animated_item != null)
        {
            string state = anim_val.ToString();
            _animation_value = state;
            animated_item.Play(Animator.StringToHash(state));
        }
    }
}
