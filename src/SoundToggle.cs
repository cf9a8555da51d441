/*
 * Keeps the UIToggle components on this object in step with a volume slider and passes the
 * resulting volume to CaseFilesGUI. ToggleSound sets the toggles from the slider, then calls dis,
 * which applies NGUITools.soundVolume or zero. KeepSound handles only the full-volume case and
 * does not change the volume.
 */
using UnityEngine;

public class SoundToggle : MonoBehaviour {

	// Use this for initialization

	void Start () 
	{

	}
	// Update is called once per frame

	void Update () 
	{

	}
    public UISlider volumeSlider;
    public void ToggleSound()
    {
        if(volumeSlider != null)
        {
            // At slider value 1, a toggle whose active sprite prints as "Sound On (UISprite)" is
            // switched off and every other toggle is switched on. Any other slider value reverses
            // this. The string is Unity's "name (type)" form of the sprite object.
            if(volumeSlider.value == 1)
            {
                foreach(UIToggle toggle in GetComponents<UIToggle>())
                {
                    if(toggle.activeSprite.ToString() == "Sound On (UISprite)")
                    {
                        toggle.value = false;
                    } 
                    else
                    {
                        toggle.value = true;
                    }
                }
            }
            else
            {
                foreach(UIToggle toggle in GetComponents<UIToggle>())
                {
                    if(toggle.activeSprite.ToString() == "Sound On (UISprite)")
                    {
                        toggle.value = true;
                    } 
                    else
                    {
                        toggle.value = false;
                    }
                }
            }
        }
        dis();
    }

    public void KeepSound()
    {
        if(volumeSlider != null)
        { 
            if(volumeSlider.value == 1)
            {
                foreach(UIToggle toggle in GetComponents<UIToggle>())
                {
                    if(toggle.activeSprite.ToString() == "Sound On (UISprite)")
                    {
                        toggle.value = false;
                    } 
                    else
                    {
                        toggle.value = true;
                    }
                }
            }
        }
    }

    public void dis()
    {
        // GetComponent returns the first UIToggle on this object, so its state alone decides the
        // volume.
        UIToggle uiToggle = this.GetComponent<UIToggle>();
        if(uiToggle.value == true)
        {
            CaseFilesGUI.instance.VolumeChange(NGUITools.soundVolume);
        }
        else
        {
            CaseFilesGUI.instance.VolumeChange(0);
        }
    }
}
