/*
 * Drives the upsell purchase screen. On Start it lays out the objects in objs from an XML
 * resource, creates a store event handler and fetches a counter JSON. Buying picks one of two
 * store items depending on whether the shown price still equals the full price. Submitting a
 * coupon posts it to a web endpoint, and validatePromoCode reads the reply to apply a half or full
 * discount. JSONString is shared by the counter fetch, the coupon reply, GetCouponCount and
 * ApplyCouponCode, and whichever reply arrives last overwrites it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using SimpleJSON;
using UnityEngine;

public class PurchaseManager : MonoBehaviour
{

    public List <GameObject> objs;
    string JSONString;
    public UILabel couponInput;
    public string priceText;
    public UILabel price_text_label,
    			   coupon_result;
    public UIButton Buy,
    			    redeem;
    public int couponCounter;
    public UIInput inputText;
	public GameObject ContinueBtn, 
					  laterBtn,
	                  buyBtn,
	                  laterText,
	                  buybtnText;
	private string url = "http://games.example/dev/burningcomet/promocode/dbMethods.php?getPromocode";


	/// <summary>
	/// The siren is stopped while this screen is enabled, and OnDisable plays it again.
	/// </summary>
	void OnEnable()
	{
		Main.gui_manager.stopSFX("SOUND_SIREN");
	}

	// Use this for initialization
	void Start ()
    {
           
        // The constructor subscribes the handler to static store events. Those subscriptions keep
        // it alive after this local goes out of scope.
        StoreEventHandler eventHandler = new StoreEventHandler();	

		UnityEngine.Debug.Log ("Soomla Store " + Soomla.Store.StoreInventory.GetItemBalance("fullgame") + "Store Balance");
		LoadXML();
        StartCoroutine("GetJSON");	

    }

	void OnGUI()
	{
	}

	/// <summary>
	/// Each "other/sp" element is matched by its objPath against the names in objs. Elements with
	/// no matching object are skipped, and every object sharing a matched name gets that element's
	/// layout.
	/// </summary>
	void LoadXML()
	{		
		XmlDocument doc = new XmlDocument();
		TextAsset textAsset = (TextAsset)Resources.Load("cordinates_upsell", typeof(TextAsset));
		doc.LoadXml(textAsset.text);
		XmlNodeList spNodes = doc.SelectNodes("other/sp");

		
		foreach (XmlElement node in spNodes)
		{
			string objPath = node.GetAttribute ("objPath");
			foreach (GameObject obj in objs)
			{
				if (obj.name == objPath)
				{
					SetGameObjectProperties(node, obj);

				}

			}

		}
		
	}

	/// <summary>
	/// XML x and y run on a 0–100 scale across a 1600x900 screen with the origin at the centre. For
	/// example, x=75, y=25 gives 16*75-800=400 and 450-9*25=225 for "bg". Every other object is
	/// scaled by 1.2, so it lands at 480, 270. The sign of rot is flipped before it becomes the
	/// local Z angle.
	/// </summary>
	void SetGameObjectProperties(XmlElement node, GameObject obj)
	{
		float width = float.Parse (node.GetAttribute("w"));
		float height = float.Parse (node.GetAttribute("h"));
		float x = float.Parse(node.GetAttribute("x"));
		float y = float.Parse(node.GetAttribute("y"));
		float z = 0;
		float rot = -float.Parse(node.GetAttribute("rot"));
		Vector2 totalUnits = new Vector2 (16,9);
		float pixelWidth = 1600;//width of the screen in pixels
		float pixelHeight = 900;//height of the screen in pixels
		//calculate x and y
		if (obj.name == "bg")
		{
			x = (totalUnits.x * x - (pixelWidth/2));
			y = ((pixelHeight / 2) - (totalUnits.y * y));
		}
		else
		{
			x = ((totalUnits.x * x - (pixelWidth/2)) * 1.2f);
			y = (((pixelHeight / 2) - (totalUnits.y * y)) *1.2f);
		}

		// Labels take the node's text, but amount_text takes the store's full price string
		// instead, and only when the node has a text attribute.
		if (obj.GetComponent<UILabel> () != null)
		{
			if (node.HasAttribute("text") && obj.name != "amount_text")
			{
				obj.GetComponent<UILabel> ().text = node.GetAttribute ("text");
			}
			if (node.HasAttribute("text") && obj.name == "amount_text")
			{			          
				obj.GetComponent<UILabel> ().text = GameMain.player_data.PriceText;
			}
		}


		if (obj.name == "price_text")
		{
			string priceText = node.GetAttribute ("text");
		}

		// Width and height are truncated by the int cast, so 99.9 becomes 99.
		obj.GetComponent<UIWidget> ().SetDimensions ((int)width, (int)height);
		obj.transform.localPosition = new Vector3 (x, y, z);
		obj.transform.localEulerAngles = new Vector3 (0, 0, rot);
	}


	/// <summary>
	/// The label differs from the full price only after a coupon changed it, so a changed label
	/// buys the coupon item and an unchanged one buys the full game.
	/// </summary>
	public void OnClickBuy()
	{
		if(price_text_label.text != GameMain.player_data.PriceText)
		{
			Soomla.Store.StoreInventory.BuyItem("coupongame");
		}
		
		else
		{
			Soomla.Store.StoreInventory.BuyItem("fullgame");
		}	
		
	}

	/// <summary>
	/// Besides closing, this clears the purchase flag. In scenes 2 and 3 it also returns control to
	/// the player and ends the cut scene; onContinueButton does the same without touching the flag.
	/// </summary>
	public void OnCancelBuy()
	{
		GameMain.player_data.isPurchased = "0";
		if (Main.scene_manager.current_scene != null)
		{
			if (Main.scene_manager.current_scene.scene_config.id == 2 || Main.scene_manager.current_scene.scene_config.id == 3)
			{
				Main.main_canvas.enablePlayerController(true, true, true, true);
				Main.game_data.is_cut_scene_on = false;
			}			
		}					
		gameObject.SetActive(false);
	}

	public void onContinueButton()
	{
		if (Main.scene_manager.current_scene != null)
		{
			if (Main.scene_manager.current_scene.scene_config.id == 2 || Main.scene_manager.current_scene.scene_config.id == 3)
			{
				Main.main_canvas.enablePlayerController(true, true, true, true);
				Main.game_data.is_cut_scene_on = false;
			}			
		}	
		gameObject.SetActive(false);
	}



	/// <summary>
	/// The label changes only when some server reply is stored. The discounted price comes from the
	/// GUI manager.
	/// </summary>
	public void ApplyCouponCode()
	{
		if (JSONString != null)
		{

			price_text_label.text = Main.gui_manager.discounted_item_price;			
		}
		

	}

	/// <summary>
	/// This reads couponCounter from whichever reply JSONString currently holds.
	/// </summary>
	public int GetCouponCount(){
		JSONNode innerJSON = JSON.Parse(JSONString);
		int couponCount = innerJSON["couponCounter"].AsInt;
		return couponCount;
	}

	public void verifyPromoCode(string promocode)
	{
		UnityEngine.Debug.Log("verifyPromoCode --> " + promocode);
		StartCoroutine(WaitForRequest(promocode));
	}
	
    /// <summary>
    /// The form carries the function name, game id 1 and the code. Once the request completes,
    /// non-null text is stored and validated; otherwise JSONString is cleared.
    /// </summary>
    public IEnumerator WaitForRequest(string promocode)
	{
		string url = "http://games.example/dev/burningcomet/promocode/dbMethods.php?";

		UnityEngine.Debug.Log("WaitForRequest" + url);
		
		WWWForm form = new WWWForm();
		form.AddField("functionName", "getPromocode");
		form.AddField("gameId", 1);
		form.AddField("gameCode", promocode);
		
		 UnityEngine.Debug.Log("From details ->" + form.data);
		
		WWW www = new WWW(url, form);
				
		UnityEngine.Debug.Log(www.url);
		
		yield return www;		
		
		if(www.text != null)
		{
			JSONString = www.text;
			UnityEngine.Debug.Log("JSON String from the URL : "+ JSONString);

			UnityEngine.Debug.Log("WWW Ok!: " + www.data);
			validatePromoCode();
		}
		else if(www.error != null)
		{
			UnityEngine.Debug.Log("error Downloading");	
			JSONString = null;
		}
		else
		{
			JSONString = null;
		}
	}

	private void validatePromoCode()
	{	
		// The literal two-character sequence backslash-n is stripped before parsing.
		string String = JSONString.Replace ("\\n", string.Empty);
		JSONNode innerJSON = JSON.Parse (String);

		// promoCode holds a JSON string of its own, so it is parsed a second time. valid and
		// discount are then read from the first PromoDetail entry.
		string readResult = innerJSON ["promoCode"].Value;

		UnityEngine.Debug.Log ("Reassembled: " + innerJSON.ToString ());
		UnityEngine.Debug.Log ("Count" + readResult);

		JSONNode N = JSON.Parse(readResult);

		int counter = N["PromoDetail"][0]["valid"].AsInt;
		
		int discount = N["PromoDetail"][0]["discount"].AsInt;

		UnityEngine.Debug.Log("counter next" + counter);
		// Only valid=1 succeeds. Discount 50 shows the discounted price, while discount 100 sets
		// the price to 0.00 and swaps buy and later for continue. Both set the purchase flags. Any
		// other pair, such as valid=1 with discount 25, shows the error text.
		if ( counter == 1 && discount == 50)
		{
			ApplyCouponCode();

			PlayerPrefs.SetInt ("PURCHASED", 1);
			GameMain.player_data.isPurchased = "1";

			coupon_result.color = new Color (0.2f, 0.8f, 0, 1);
			coupon_result.text = "*Coupon applied successfully!";
			redeem.isEnabled = false;



			// Turning off the input's collider stops the field from taking further taps.
			inputText.GetComponent<Collider>().enabled = false;
		}
		else if(counter == 1 && discount == 100)
		{
			if (JSONString != null)
			{
				GameMain.player_data.isPurchased = "1";
				PlayerPrefs.SetInt ("PURCHASED", 1);

				price_text_label.text = "0.00"; 

				ContinueBtn.SetActive(true);
		 		laterBtn.SetActive(false);
			    buyBtn.SetActive(false);
			    laterText.SetActive(false);
			    buybtnText.SetActive(false);
			    redeem.isEnabled = false;

			}

			coupon_result.color = new Color (0.2f, 0.8f, 0, 1);
			coupon_result.text = "*Coupon applied successfully!";
			redeem.isEnabled = false;
			inputText.GetComponent<Collider>().enabled = false;
		}
		else
		{
			coupon_result.color = new Color (1, 0, 0, 1);
			coupon_result.text = "*Coupon code error";
		}			
	}
	
	/// <summary>
	/// StoreEventHandler calls this after a coupongame purchase. The request's reply is not read.
	/// </summary>
	public void IncrementCouponCounter()
	{
		StartCoroutine("SetJSON");
	}

	public IEnumerator SetJSON()
	{
        WWW www = new WWW("http://games.example/dev/burningcomet/cma/insertuser.php?setCounter");
        
        yield return www;
	}

	/// <summary>
	/// Runs once from Start. The count returned by GetCouponCount is discarded here.
	/// </summary>
	public IEnumerator GetJSON()
    {
        WWW www = new WWW("http://games.example/dev/burningcomet/cma/insertuser.php?getCounter");
        
        yield return www;
        
        if(www.text != null)
        {
            JSONString = www.text;            
            UnityEngine.Debug.Log("JSON String from the URL : "+ JSONString);
			
			GetCouponCount();

        }
        else if(www.error != null)
        {
            UnityEngine.Debug.Log("error Downloading");
            JSONString = null;
        }
        else
        {
            JSONString = null;
        }       
    }


	/// <summary>
	/// A non-null label text goes to server verification. Otherwise the stored counter decides: 700
	/// or more shows an error, and anything lower applies the discount locally.
	/// </summary>
	public void OnSumitCoupon()
	{
		if (couponInput.text != null)
		{	
			UnityEngine.Debug.Log("Trying to verify");				
			verifyPromoCode(couponInput.text);
		}
		else if(GetCouponCount() >= 700 )
		{
			coupon_result.color = new Color (1, 0, 0, 1);
			coupon_result.text = "*Coupon exceeds count";
		}
		else
		{
			ApplyCouponCode();

			coupon_result.color = new Color (0.2f, 0.8f, 0, 1);
			coupon_result.text = "*Coupon applied successfully!";
			redeem.isEnabled = false;
			inputText.GetComponent<Collider>().enabled = false;
		}

	}


	/// <summary>
	/// Any edit clears the previous success or error message.
	/// </summary>
	public void OnCouponInputValueChange()
	{
		coupon_result.text = string.Empty;
	}

	void OnDisable()
	{
		Main.gui_manager.playSFX("SOUND_SIREN",true);
	}

}
