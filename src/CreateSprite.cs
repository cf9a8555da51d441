/*
 * Builds tutorial overlays under the "GUI Root" object: a bouncing arrow prefab that points at a
 * named UI object or a 3D object, and a spotlight made of a square texture with four dark patches
 * around it that cover the rest of the view. The overlays are found again by name
 * ("TutorialArrow", "SpotLightUI") and by the "Patch" tag. That is how RemoveArrow and
 * RemoveSpotLight clean them up, and why a new arrow replaces the old one. Positions move between
 * world, screen and GUI-local space through the main canvas camera and the camera tagged
 * "UICamera".
 */
using UnityEngine;

public class CreateSprite : MonoBehaviour
{
	public Texture2D spotLightTex;
	public Texture2D blackPatch;
	
	/// <summary>
	/// Projects a world position to screen pixels through Main.main_canvas's camera and replaces
	/// the screen-space z with depth, so the x and y are in pixels, not world units.
	/// </summary>
	public  Vector3 ScreenToUI(Vector3 position, float depth)
	{
		Vector3 pos = Main.main_canvas.camera.WorldToScreenPoint(position);
		return new Vector3(pos.x,pos.y, depth);
	}
	
	/// <summary>
	/// The screen pixel coordinates become the sprite's localPosition under GUI Root, and depth is
	/// used both as its z and, truncated to int, as the widget draw depth.
	/// </summary>
	public void CreateASprite(Vector3 position, float depth)
	{
		Vector3 pos = ScreenToUI (position, depth);
		
		GameObject spriteObj = (GameObject)Instantiate (Resources.Load ("UIFromWorld/UIFrom3D"), Vector3.zero, Quaternion.identity);
		spriteObj.transform.parent = GameObject.Find("GUI Root").transform;
		spriteObj.transform.localPosition = pos;
		spriteObj.transform.localScale = new Vector3 (1, 1, 1);
		spriteObj.GetComponent<UIWidget> ().depth = (int)depth;
	}
	
	/// <summary>
	/// The offset is zero, so this returns the object's own local x and y in its parent's space;
	/// ShowSpotLight puts the spotlight under that same parent, so the two agree.
	/// </summary>
	public Vector2 PositionForSpotLight(GameObject obj)
	{
	Vector2 offset = new Vector2(0,0);
		return new Vector2(obj.transform.localPosition.x + offset.x  , obj.transform.localPosition.y + offset.y);

	}
	
	
	
	
	
	
	/// <summary>
	/// Creates nothing when no object has that name; otherwise the spotlight becomes a sibling of
	/// the target, centred on its local position and 500 units wide.
	/// </summary>
	public void ShowSpotLight (string name)
	{
		GameObject targetObj = GameObject.Find (name);
		GameObject parentObj;
		Vector2 pos; 
		if (targetObj == null) 
		{
			return;
		} 
		else 
		{
			parentObj = targetObj.transform.parent.gameObject;
			pos = PositionForSpotLight(targetObj);
		}
		
		CreateSpotLight(parentObj, pos, 500, false);
	}
	
	/// <summary>
	/// The Direction argument is overwritten: a target with x &lt; 0 gets Left, any other gets
	/// Right, and y below -300 then overrides either with Down, so Up never occurs here. For
	/// example, local (-120, -350) becomes Left and then Down.
	/// </summary>
	public void ShowArrow(string name, ArrowDirection Direction, float depth)
	{
		GameObject targetObj = GameObject.Find (name);
		
		if (targetObj == null) {
			return;
		} else {
			if (targetObj.transform.localPosition.x < 0) {
				Direction = ArrowDirection.Left;
			} else {
				Direction = ArrowDirection.Right;
			}
			
			if(targetObj.transform.localPosition.y < -300)
			{
				Direction = ArrowDirection.Down;
			}
			
		}
		
		// Removes any earlier arrow, so the one created below is the only one meant to carry the
		// name "TutorialArrow".
		if (GameObject.Find ("TutorialArrow") != null)
			Destroy (GameObject.Find ("TutorialArrow"));
		GameObject spriteObj = (GameObject)Instantiate (Resources.Load ("UIFromWorld/UIFrom3D"), Vector3.zero, Quaternion.identity);
		spriteObj.name = "TutorialArrow";
		spriteObj.transform.parent = GameObject.Find("GUI Root").transform;
		// Climbs from the target up to the child of GUI Root and adds each ancestor's
		// localPosition, which puts the target's position in GUI Root space while the ancestors
		// have unit scale and no rotation. For example, a target at (10, 0) under a panel at (100,
		// 50) gives (110, 50). The target must lie below GUI Root.
		Vector3 addertiveShift= new Vector3(0,0,0);
		GameObject ancestor = targetObj;
		while(ancestor.transform.parent != spriteObj.transform.parent)
		{
			ancestor = ancestor.transform.parent.gameObject;
			addertiveShift+=ancestor.transform.localPosition;
		}
		spriteObj.transform.localPosition = targetObj.transform.localPosition+addertiveShift;
		
		Vector3 rotation = new Vector3 (0, 0, 0);
		Vector3 tempCordinates = spriteObj.transform.localPosition;
		// The arrow is moved 80 units away from the target on the side it points from, and rotated
		// so that Right (0 degrees) is the unrotated art. For example, Left turns it 180 degrees
		// and places it 80 units to the target's right.
		switch (Direction) {
			case ArrowDirection.Right:
			rotation = new Vector3 (0, 0, 0);
				tempCordinates.x -= 80;
				break;
			case ArrowDirection.Left:
				rotation = new Vector3 (0, 0, 180);
				tempCordinates.x += 80;
			break;
			
			case ArrowDirection.Down:
				rotation = new Vector3 (0, 0, -90);
				tempCordinates.y += 80;
				break;
		
			case ArrowDirection.Up:
				rotation = new Vector3 (0, 0, 90);
				tempCordinates.y -= 80;
				break;
		
			default:				
				rotation = new Vector3 (0, 0, 0);
			break;
		}
		
		spriteObj.transform.localPosition = tempCordinates;
		spriteObj.transform.localEulerAngles = rotation;
		
		spriteObj.transform.localScale = new Vector3 (1, 1, 1);
		spriteObj.GetComponent<UIWidget> ().depth = (int)depth;
		AddArrowAnimation(spriteObj);
	}
	
	
	/// <summary>
	/// Adds a 0.5 s ping-pong tween from the arrow's current local position to 20 units further
	/// along +x, so it must run after the final position is set. The bounce is horizontal for every
	/// direction, and an object that already has a TweenPosition is left as it is.
	/// </summary>
	public void AddArrowAnimation(GameObject obj)
	{
		if (obj.GetComponent<TweenPosition> () == null) 
		{
			TweenPosition arrow = obj.AddComponent<TweenPosition>();
			arrow.from = obj.transform.localPosition;
			arrow.to = new Vector3(obj.transform.localPosition.x+20 ,obj.transform.localPosition.y ,obj.transform.localPosition.z);
			arrow.style = UITweener.Style.PingPong;
			arrow.duration = 0.5f;
			arrow.enabled = true;
			arrow.PlayForward();
		}
	}
	
	/// <summary>
	/// Returns the screen x of the position through the UI camera with y forced to 0; z is dropped
	/// by the conversion to Vector2.
	/// </summary>
	public Vector2 PositionFor3DSpotLight(Vector3 position)
	{
		Camera cam = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
		
		Vector3 screenPoint = cam.WorldToScreenPoint(position);
		screenPoint = new Vector3(screenPoint.x,0, screenPoint.z);
		
		return screenPoint;
	}
	
	/// <summary>
	/// Unlike the name-based overload, this uses Direction as given, adds no 80-unit offset, and
	/// applies only shift.x.
	/// </summary>
	public void ShowArrow(GameObject Obj, ArrowDirection Direction, float depth, Vector3 shift)
	{
		if (GameObject.Find ("TutorialArrow") != null)
			Destroy (GameObject.Find ("TutorialArrow"));
		GameObject spriteObj = (GameObject)Instantiate (Resources.Load ("UIFromWorld/UIFrom3D"), Vector3.zero, Quaternion.identity);
		spriteObj.name = "TutorialArrow";
		spriteObj.transform.parent = GameObject.Find("GUI Root").transform;
		spriteObj.transform.localPosition = Vector3.zero;
		
		Vector3 rotation = new Vector3 (0, 0, 0);
		// The object's screen point through the scene camera is taken back through the UI camera,
		// at the distance of the GUI Root plane, so the arrow sits over the object on screen.
		Camera uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
		spriteObj.transform.position = uiCamera.ScreenToWorldPoint(ScreenToUI(Obj.transform.position, uiCamera.WorldToScreenPoint(spriteObj.transform.position).z));
		Vector3 tempCordinates = spriteObj.transform.localPosition;
		
		// CreateSpotLight returns at once when threeD is true, so no spotlight appears for this
		// arrow.
		CreateSpotLight(spriteObj.transform.gameObject, PositionFor3DSpotLight(tempCordinates), 500, true);
		switch (Direction) {
		case ArrowDirection.Right:
			rotation = new Vector3 (0, 0, 0);
			break;
		case ArrowDirection.Left:
			rotation = new Vector3 (0, 0, 180);
			break;
		
		case ArrowDirection.Down:
			rotation = new Vector3 (0, 0, -90);
			break;
		
		case ArrowDirection.Up:
			rotation = new Vector3 (0, 0, 90);
			break;
		
		}
		tempCordinates.x += shift.x;
		spriteObj.transform.localPosition = tempCordinates;
		spriteObj.transform.localEulerAngles = rotation;
		
		spriteObj.transform.localScale = new Vector3 (1, 1, 1);
		spriteObj.GetComponent<UIWidget> ().depth = (int)depth;
		AddArrowAnimation(spriteObj);
	}
	
	/// <summary>
	/// Does nothing when no arrow exists.
	/// </summary>
	public void RemoveArrow ()
	{
		if (GameObject.Find ("TutorialArrow") != null) {
			Destroy (GameObject.Find ("TutorialArrow"));
		}		
	}
	/// <summary>
	/// Destroys the spotlight texture by name and every object tagged "Patch", which covers all
	/// four patches of any spotlight built by CreateSpotLight.
	/// </summary>
	public void RemoveSpotLight()
	{
		if (GameObject.Find ("SpotLightUI") != null) {
			Destroy (GameObject.Find ("SpotLightUI"));
		}
		
		GameObject[] patches = GameObject.FindGameObjectsWithTag("Patch");
		if(patches != null)
		{
			foreach(GameObject patch in patches)
			{
				Destroy(patch);
			}
			
		}		
	}
	
	/// <summary>
	/// Builds a Radius-wide square texture at position in parentObj's space, plus four black
	/// patches pivoted on its edges. The left and right patches are 1920 wide, the top and bottom
	/// ones are Radius wide, and all are 2160 tall. For example, Radius 500 gives AREARADIUS 250,
	/// so at (0, 0) the left patch's right edge is at x = -250 and the top patch's bottom edge is
	/// at y = 250.
	/// </summary>
	public void CreateSpotLight (GameObject parentObj, Vector2 position, int Radius, bool threeD)
	{
		if(threeD)
			return;
		
		int AREARADIUS = Radius/2;
		GameObject spotLightObj = new GameObject("SpotLightUI");
		UITexture spotLightTexture = spotLightObj.AddComponent<UITexture>();
		spotLightTexture.width = 1920;
		spotLightTexture.height = 1080;
		spotLightTexture.mainTexture = spotLightTex;
		spotLightTexture.alpha = 0.6f;
		spotLightTexture.width = Radius;
		spotLightTexture.height = Radius;
		spotLightObj.transform.parent = parentObj.transform;
		if(!threeD)
		{
			spotLightObj.transform.localPosition = new Vector3(position.x , position.y, 0);
		}
		else
		{
			spotLightObj.transform.position = new Vector3(position.x , position.y, 0);
		}
		spotLightObj.transform.localScale = new Vector3 (1, 1, 1);		
		spotLightObj.GetComponent<UIWidget>().depth = 10;
		
		GameObject[] PatchObj = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			PatchObj[i] = new GameObject("blackPatch");
			
			UITexture patchTexture = PatchObj[i].AddComponent<UITexture>();
			patchTexture.mainTexture = blackPatch;
			patchTexture.alpha = 0.6f;
			
			PatchObj[i].transform.parent = parentObj.transform;
			PatchObj[i].transform.localScale = new Vector3 (1, 1, 1);
			PatchObj[i].GetComponent<UIWidget>().depth = 10;
			PatchObj[i].gameObject.tag = "Patch";
			
			
			
		}
		PatchObj[0].GetComponent<UITexture>().pivot = UIWidget.Pivot.Right;
		PatchObj[0].GetComponent<UITexture>().width = 1920;
		PatchObj[0].GetComponent<UITexture>().height = 1080*2;

		PatchObj[0].transform.localPosition = new Vector3(position.x - AREARADIUS , position.y + 7, 0);
		
		
		PatchObj[1].GetComponent<UITexture>().pivot = UIWidget.Pivot.Bottom;
		PatchObj[1].GetComponent<UITexture>().width = Radius;
		PatchObj[1].GetComponent<UITexture>().height = 1080*2;
		PatchObj[1].transform.localPosition = new Vector3(position.x , position.y + AREARADIUS, 0);
		
		
		PatchObj[2].GetComponent<UITexture>().pivot = UIWidget.Pivot.Left;
		PatchObj[2].GetComponent<UITexture>().width = 1920;
		PatchObj[2].GetComponent<UITexture>().height = 1080*2;
		PatchObj[2].transform.localPosition = new Vector3(position.x + AREARADIUS, position.y + 7, 0);
		
		
		PatchObj[3].GetComponent<UITexture>().pivot = UIWidget.Pivot.Top;
		PatchObj[3].GetComponent<UITexture>().type = UIBasicSprite.Type.Tiled;
		
		PatchObj[3].GetComponent<UITexture>().width = Radius;
		PatchObj[3].GetComponent<UITexture>().height = 1080*2;
		PatchObj[3].transform.localPosition = new Vector3(position.x , position.y - AREARADIUS, 0);
		
		spotLightObj.AddComponent<SpotLightScript>();

	}
	
	
}
