// Stand-in for NGUI's drawable UI elements (UIRect, UIWidget, UISprite, UITexture, UILabel, UIPanel, UIAtlas); they hold the values the game sets and reads.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int depth;
	/// <summary>
	/// These are plain fields here, whereas NGUI's width and height setters enforce a minimum size.
	/// </summary>
	public int width = 100, height = 100;
	public Pivot pivot = Pivot.Center;

	public override float alpha { get { return color.a; } set { color.a = value; } }
	public Vector2 localSize { get { return new Vector2(width, height); } }
	public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

	public Type type = Type.Simple;
	public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}

public class UILabel : UIWidget
{
	public string text = "";
	public bool supportEncoding = true;
	public Font trueTypeFont;
	public int fontSize = 16;
	public FontStyle fontStyle = FontStyle.Normal;
	public float floatSpacingX;
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;
	public Vector2 clipOffset;

	/// <summary>
	/// This stub stores any value, whereas NGUI's UIPanel clamps alpha to 0..1.
	/// </summary>
	public override float alpha { get { return mAlpha; } set { mAlpha = value; } }
}

public class UIAtlas : MonoBehaviour
{
	public List<string> spriteNames = new List<string>();
}
