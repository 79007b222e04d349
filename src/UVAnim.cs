/*
 * Plays a sprite-sheet flipbook by shifting the material's main texture offset each frame,
 * advancing scrollSpeed frames per second across countX columns and countY rows.
 */
using UnityEngine;

public class UVAnim : MonoBehaviour 
{
	public int scrollSpeed = 50;

	public int countX = 1;

	public int countY = 1;

	private float offsetX;
	
	private float offsetY;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		float val = Mathf.Floor(Time.time * scrollSpeed);
		
		// With countX 4, countY 2 and val 5, offsetX is 1.25 and offsetY is -(5-1)/2/4 = -0.5.
		offsetX = val / countX;
		
		offsetY = -(val - val % countX) / countY / countX;
		
		renderer.material.SetTextureOffset("_MainTex",new Vector2(offsetX, offsetY));
		
		if(offsetX > 100 || offsetX < -100)
		{
			offsetX = 0.0f;
		}
		
		if(offsetY > 100 || offsetY < -100)
		{
			offsetY = 0.0f;
		}
	}
}
