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

	EventDelegate ED1, ED2;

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
		ED1 = new EventDelegate (CaseFilesGUI.instance, "ExitButtonClicked");
		// The button passes this string to ExitButtonClicked as its single argument.
		ED1.parameters [0] = new EventDelegate.Parameter (this, yes);
		_yesButton.onClick.Add (ED1);

		ED2 = new EventDelegate (CaseFilesGUI.instance, "ExitButtonClicked");
		ED2.parameters [0] = new EventDelegate.Parameter (this, no);
		_noButton.onClick.Add (ED2);
	}

	void OnDisable ()
	{
		_yesButton.onClick.Remove (ED1);
		_noButton.onClick.Remove (ED2);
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
