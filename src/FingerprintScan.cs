/*
 * Drives a fingerprint-scan sequence on a clipped panel. PlayLoadingAnimation starts the line,
 * fingerprint, position and rotation tweens and rewinds the glow sweep. The first startScan starts
 * the sweep and a looping sound. FixedUpdate then follows the glow's y position, clips the panel
 * to it and shows a percentage. When the sweep reaches the bottom it reverses the tweens and sets
 * reverse, so the next startScan grants access; OnEnable and OnDisable switch the GUI camera's
 * field of view between 35 and 60.
 */
using UnityEngine;

public class FingerprintScan : MonoBehaviour
{
	/// <summary>
	/// Set by startScan and cleared by FixedUpdate when the sweep finishes; FixedUpdate only tracks
	/// the glow while this is true.
	/// </summary>
	private bool scan;

	/// <summary>
	/// True once the sweep has finished, which turns the next startScan into an access grant
	/// instead of a new sweep.
	/// </summary>
	private bool reverse;

	/// <summary>
	/// Set on the press that grants access, after which startScan does nothing.
	/// </summary>
	private bool access;

	private float pos;

	private float verticalGlowPos;

	private UIPanel panel;

	private float timer;

	public float delay;

	public GameObject verticalGlow;

	public TweenPosition positionAnimation;

	public TweenRotation rotationAnimation;

	public GameObject glowScan;

	public UISpriteAnimation leftLines;

	public UISpriteAnimation rightLines;

	public UISpriteAnimation fingerprintAnimation;

	private UILabel scanning_percentage;

	public Camera GUICamera;

	public GameObject AccessGranted;

	public GameObject thumbButton;

	public GameObject percentageBG;

	/// <summary>
	/// Disables the thumb button so it can't be pressed during the intro animation, starts every
	/// animation, and opens the panel clip at y 340 before the glow sweep is rewound.
	/// </summary>
	public void PlayLoadingAnimation()
	{
		thumbButton.GetComponent<UIButton>().isEnabled = false;
		leftLines.enabled = true;
		leftLines.Play();
		rightLines.enabled = true;
		rightLines.Play();
		fingerprintAnimation.enabled = true;
		fingerprintAnimation.Play();
		positionAnimation.enabled = true;
		positionAnimation.PlayForward();
		rotationAnimation.enabled = true;
		rotationAnimation.PlayForward();
		panel.clipOffset = new Vector2(0f, 340f);
		gameObject.transform.localPosition = new Vector3(0f, 0f, -72.040001f);
		glowScan.GetComponent<TweenPosition>().ResetToBeginning();
	}

	private void OnDisable()
	{
		GUICamera.fieldOfView = 60f;
	}

	private void OnEnable()
	{
		// Clearing both flags on each enable lets the scan be run again from the start.
		reverse = false;
		access = false;
		GUICamera.fieldOfView = 35f;
		panel = gameObject.GetComponent<UIPanel>();
		foreach (Transform child in glowScan.transform)
		{
			if (child.gameObject.name == "Label")
			{
				scanning_percentage = child.gameObject.GetComponent<UILabel>();
			}
		}
	}

	/// <summary>
	/// The timer only counts down here and gates the sweep, which runs while scan is set and the
	/// timer is at or below zero.
	/// </summary>
	private void FixedUpdate()
	{
		if (timer > 0f)
		{
			timer -= Time.deltaTime;
		}
		if (!(scan && timer <= 0f))
		{
			return;
		}
		pos = panel.clipOffset.y;
		pos = glowScan.transform.localPosition.y;
		// Percentage maps y 350 to 0% and y 0 to 100%; for example, the glow at y 175 gives (350 -
		// 175) / 3.5 = 50%.
		scanning_percentage.text = "Scanning " + (int)((350f - pos) / 3.5f) + "%";
		// Positions below 15 snap to 0, so the clip closes fully and the finish branch below runs
		// on the same step.
		if (pos < 15f)
		{
			pos = 0f;
		}
		Vector2 clipOffset = panel.clipOffset;
		clipOffset.y = pos;
		panel.clipOffset = clipOffset;
		// Finish: stops the scan sound, replays the position and rotation tweens backwards after a
		// 1 second delay, plays this object's own TweenPosition from the start, and sets reverse
		// for the access step.
		if (pos < 1f)
		{
			scan = false;
			scanning_percentage.text = "Scanning 100%";
			Main.gui_manager.stopSFX("SOUND_THUMB_SCAN");
			positionAnimation.delay = 1f;
			rotationAnimation.delay = 1f;
			positionAnimation.PlayReverse();
			rotationAnimation.PlayReverse();
			GetComponent<TweenPosition>().enabled = true;
			GetComponent<TweenPosition>().ResetToBeginning();
			GetComponent<TweenPosition>().PlayForward();
			reverse = true;
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Each child of AccessGranted needs a TweenAlpha, which is rewound and played so the fade-in
	/// restarts on every grant.
	/// </summary>
	private void GrantAccess()
	{
		AccessGranted.SetActive(true);
		foreach (Transform obj in AccessGranted.transform)
		{
			obj.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
			obj.gameObject.GetComponent<TweenAlpha>().enabled = true;
			obj.gameObject.GetComponent<TweenAlpha>().PlayForward();
		}
	}

	public void SendCompleteEvent()
	{
		CaseFilesGUI.instance.LoadingAnimationComplete();
		CaseFilesGUI.instance.fadeoutScreen(Screens.LoadingAnimation, GetComponent<FingerprintScan>(), string.Empty, null);
	}

	/// <summary>
	/// Press handling: before the sweep finishes, a press starts or replays it; after it finishes,
	/// the press grants access once.
	/// </summary>
	public void startScan()
	{
		if (!access)
		{
			if (!reverse)
			{
				scan = true;
				Main.gui_manager.playSFX("SOUND_THUMB_SCAN", true);
				glowScan.GetComponent<TweenPosition>().PlayForward();
			}
			else
			{
				access = true;
				GrantAccess();
			}
		}
	}
}
