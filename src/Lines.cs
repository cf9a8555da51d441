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
				// The index depends only on y, so each row writes just its first pixel, width
				// times over.
				idx = y* tex.width;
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
