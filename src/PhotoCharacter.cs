/*
 * Bobs a character sprite up and down forever between y 3 and y −10 at 20 units per second, about
 * 0.65 s each way, keeping x and z fixed.
 */
using UnityEngine;

public class PhotoCharacter : MonoBehaviour 
{
	public tk2dSprite characterSprite;
	
	/// <summary>
	/// Starts false, so the first move is downward.
	/// </summary>
	private bool isUp;
	private Vector3 destPos = new Vector3(146f, -10f, 0f);
	private Vector3 originPos = new Vector3(146f, 3f, 0f);
	private float speed = 20f;
	
	void Update () 
	{
		if (!isUp)
		{
			if (characterSprite.transform.localPosition.y > destPos.y)
			{
				float deltaVal = speed * Time.deltaTime;
				
				characterSprite.transform.localPosition = 
					new Vector3(characterSprite.transform.localPosition.x, 
					            characterSprite.transform.localPosition.y - deltaVal, 
					            characterSprite.transform.localPosition.z);
			}
		}
		
		// Flipping after the move lets the direction turn in the same frame the limit is crossed;
		// the last step may pass the limit slightly.
		if (characterSprite.transform.localPosition.y <= destPos.y)
		{
			isUp = true;
		}
		
		if (isUp)
		{
			if (characterSprite.transform.localPosition.y < originPos.y)
			{
				float deltaVal = speed * Time.deltaTime;
				
				characterSprite.transform.localPosition = 
					new Vector3(characterSprite.transform.localPosition.x, 
					            characterSprite.transform.localPosition.y + deltaVal, 
					            characterSprite.transform.localPosition.z);
			}
		}
		
		if (characterSprite.transform.localPosition.y >= originPos.y)
		{
			isUp = false;
		}
	}
}
