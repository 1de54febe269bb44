/*
 * Shows an integer as a row of tk2d sprites named imageName plus a digit, or imageName plus
 * "comma". Setting Value rebuilds the row only when the number changes, and fades in each visible
 * sprite. Start builds the row once without fading. SetNumberArray builds the list of names and
 * pads it with zeros when zero is set. It then positions the first spriteArray entries and hides
 * the rest.
 */
using UnityEngine;
using System.Collections.Generic;
/// <param name="arrangement">Type of arrangement of image.</param>
/// <param name="spriteArray">Array of sprite.</param>
/// <param name="imageWidth">Each image's width.</param>
/// <param name="imageHeight">Each image's height.</param>
public class ImageNumber : MonoBehaviour {
	public enum ARRANGEMENT {
		Left,
		Center,
		Right
	}
	
	/// <summary>
	/// 인스펙터에서 설정하는 방식으로 자리배치 종류 변경을 시도해봤으나 의도적인 조절이 어려웠음
	/// </summary>
	public ARRANGEMENT arrangement;
	public bool zero;
	public bool comma = true;

	#region [ Variables ]
	[SerializeField]
	protected int _value;
	public string imageName;
	public int imageWidth;
	public int imageHeight;
	public tk2dSprite[] spriteArray;
	private List<string> numberArray = new List<string>();
	#endregion

	#region [ Property ]
	public int Value {
		get { return _value; }
		set {
			if (value != _value) {
				_value = value;
				SetNumberArray(false);
			}
		}
	}
	#endregion
	
	void Start() {
		if (numberArray.Count == 0) {
			SetNumberArray(true);
		}
	}
	
	private void SetNumberArray(bool init) {
		int value = _value;
		numberArray.RemoveRange(0, numberArray.Count);
		
		string name;
		while (true) {
			numberArray.Insert(0, imageName + value % 10);
			// Digits are inserted at the front, so each time the count reaches a multiple of four
			// a comma goes after the new leading digit; 1234567 yields 1,comma,2,3,4,comma,5,6,7.
			if (comma && numberArray.Count > 0 && numberArray.Count % 4 == 0) {
				name = imageName + "comma";
				numberArray.Insert(1, name);
			}
			value /= 10;
			
			if (value == 0) break;
		}
		
		if (zero) {
			for (int i = numberArray.Count; i < spriteArray.Length; i++) {
				string imageFullName = imageName + 0;
				numberArray.Insert(0, imageFullName);
			}
		}
		// If there are more names than sprites, an error is logged and the row is left as it was.
		if (numberArray.Count > spriteArray.Length) {
			Debug.LogError("error - a lack of sprites");
			return;
		}
		
		float tmpAlign = 0;
		float tmp;
		
		switch (arrangement) {
		case ARRANGEMENT.Left :
			tmpAlign = 0;
			break;
		case ARRANGEMENT.Center :
			tmp = 0f;
			if (comma) {
				tmp = 0f;
			}
			tmpAlign = imageWidth / 2f - (imageWidth * numberArray.Count) / 2f + tmp;
			break;
		case ARRANGEMENT.Right :
			tmp = 0f;
			if (comma) {
				// Each comma narrows the row by two thirds of a width, and count/4 estimates the
				// number of commas; 9 names give 2.
				tmp = numberArray.Count / 4 * imageWidth * 2f / 3f;
			}
			tmpAlign = -imageWidth * (numberArray.Count - 1) + tmp;
			break;
		}
		
		float comparePosX = 0;
		bool commaPos = false;
		for (int i = 0; i < numberArray.Count; i++) {
			if (spriteArray[i]) {
				spriteArray[i].gameObject.SetActive(true);
				
				Vector3 localPosition = spriteArray[i].transform.localPosition;

				if (i == 0) {
					comparePosX = tmpAlign;
				} else {
					comparePosX += imageWidth;
				}
				float posY = localPosition.y;

				// comma object place gap.
				if (numberArray[i].Equals(imageName + "comma")) {
					comparePosX -= imageWidth / 3f;
					commaPos = true;
				} else if (commaPos) {
					comparePosX -= imageWidth / 3f;
					commaPos = false;
				}
				spriteArray[i].transform.localPosition = new Vector3(comparePosX, posY, localPosition.z);
				
				spriteArray[i].SetSprite(numberArray[i]);
				if (!init) {
					FadeInOut fade = spriteArray[i].gameObject.GetComponent<FadeInOut>();
					if (fade != null) {
						fade.Play();
					}
				}

			}
		}
		
		for (int i = numberArray.Count; i < spriteArray.Length; i++) {
			if (spriteArray[i]) {
				spriteArray[i].gameObject.SetActive(false);
			}
		}
	}
}
