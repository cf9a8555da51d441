using UnityEngine;

public class Snap : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
	}
		
	public void snapAnimation()
	{
		GetComponent<TweenColor>().PlayForward();	
	}

	public void reverseSnapAnimation()
	{
		if (GetComponent<UISprite> ().color == Color.black)
		{
			GetComponent<TweenColor> ().PlayReverse ();
		}
		else
		{
			GetComponent<TweenScale> ().Play ();
		}

		
	}

	// Update is called once per frame
	void Update () {
	
	}
}
