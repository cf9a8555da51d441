using UnityEngine;
using Assets.Scripts.Com.Cyvalio.Game.Data;
/**
 * This class handles functioning of Exit Page 
 */
public class ExitScreen : MonoBehaviour {


	public GameObject YesButton;
	public GameObject NoButton;


	/**
	 * Button containing Yes on exit page
	 * @var UIButton
	 */
	UIButton _yesButton;

	/**
	 * Button containing No on exit page
	 * @var UIButton
	 */
	UIButton _noButton;

	EventDelegate _yesDelegate, _noDelegate;

	public string yes = "yes";
	public string no = "no";

	/**
	 * Called when the object is enabled
	 * Assign _yesButton and _noButton 
	 * This also handles events associated with the buttons; they are removed again on disable
	 */
	void OnEnable ()
	{

		_yesButton = YesButton.GetComponent<UIButton> ();
		_noButton = NoButton.GetComponent<UIButton> ();
		_yesDelegate = new EventDelegate (CaseFilesGUI.instance, "ExitButtonClicked");
		// The button passes this string to ExitButtonClicked as its single argument.
		_yesDelegate.parameters [0] = new EventDelegate.Parameter (this, yes);
		_yesButton.onClick.Add (_yesDelegate);

		_noDelegate = new EventDelegate (CaseFilesGUI.instance, "ExitButtonClicked");
		_noDelegate.parameters [0] = new EventDelegate.Parameter (this, no);
		_noButton.onClick.Add (_noDelegate);
	}

	void OnDisable ()
	{
		_yesButton.onClick.Remove (_yesDelegate);
		_noButton.onClick.Remove (_noDelegate);
	}


	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
