/*
 * Pulses a sprite forever, growing it from scale 1 to 1.5 and shrinking it back at 1 unit per
 * second on each axis, so each half takes about 0.5 s.
 */
using UnityEngine;

public class ButtonScale : MonoBehaviour 
{
	public tk2dSprite buttonSprite;
	private Vector3 destScale = new Vector3(1.5f, 1.5f, 1.5f);
	private Vector3 originScale = new Vector3(1f, 1f, 1f);
	private float scaleSpeed = 1f;
	
	/// <summary>
	/// Starts true, so the first phase is growth; the checks after each step flip it at the limits.
	/// </summary>
	private bool isBig = true;
	
	void Update () 
	{
		if (isBig)
		{
			if (buttonSprite.transform.localScale.x < destScale.x)
			{
				float scaleValX = scaleSpeed * Time.deltaTime;
				float scaleValY = scaleSpeed * Time.deltaTime;
				float scaleValZ = scaleSpeed * Time.deltaTime;
				
				buttonSprite.transform.localScale = 
					new Vector3(buttonSprite.transform.localScale.x + scaleValX, 
					            buttonSprite.transform.localScale.y + scaleValY, 
					            buttonSprite.transform.localScale.z + scaleValZ);
			}
		}
		
		// Checked after the growth step, so the direction turns in the same frame the sprite
		// reaches 1.5. The last step can overshoot slightly, e.g. 1.49 + 0.02 = 1.51.
		if (buttonSprite.transform.localScale.x >= destScale.x)
		{
			isBig = false;
		}
		
		if (!isBig)
		{
			if (buttonSprite.transform.localScale.x > originScale.x)
			{
				float scaleValX = scaleSpeed * Time.deltaTime;
				float scaleValY = scaleSpeed * Time.deltaTime;
				float scaleValZ = scaleSpeed * Time.deltaTime;
				
				buttonSprite.transform.localScale = 
					new Vector3(buttonSprite.transform.localScale.x - scaleValX, 
					            buttonSprite.transform.localScale.y - scaleValY, 
					            buttonSprite.transform.localScale.z - scaleValZ);
			}
		}
		
		if (buttonSprite.transform.localScale.x <= originScale.x)
		{
			isBig = true;
		}
	}
}
