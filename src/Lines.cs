using UnityEngine;

public class Lines : MonoBehaviour {
  	
	private Texture2D tex;

	void OnEnable(){
		tex = (Texture2D)GetComponent<Renderer>().material.mainTexture;

	}
	// Use this for initialization
	void Start () {
		generate();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void generate()
	{
		int idx = 0;
		// Edits a copy of the pixel array; nothing changes on the texture until SetPixels and
		// Apply run.
		Color[] pix = tex.GetPixels();
		for (int y = 0; y < tex.height; y++)
		{
			for (int x = 0; x < tex.width; x++)
			{
				// Pixels are stored row by row, so pixel (x, y) is at y * width + x.
				idx = y* tex.width + x;
				Debug.Log(pix[idx].r);
				pix[idx].r = 1.0f / (1.0f * 2);
				pix[idx].a =0;
			
			}
		}
		tex.SetPixels( pix );
		tex.Apply();
		GetComponent<Renderer>().material.mainTexture = tex;

	}
}
