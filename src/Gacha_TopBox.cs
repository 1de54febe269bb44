/*
 * Fills the two text lines of the gacha result box from a result type, choosing one of three
 * phrasings at random for each line. None returns before anything is changed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class Gacha_TopBox : MonoBehaviour
{
	public tk2dSprite newMaker;
	public Text txtGacha_TopBox_Body;
	public Text txtGacha_TopBox_Under;

	public void SetTopBox(E_GachaResultType type)
	{	
		string txtStep1_TypeKey = string.Empty;
		string txtStep3_TypeKey = string.Empty;
		// Integer Random.Range excludes its upper bound, so each number is 1, 2 or 3, and the two
		// lines are chosen independently.
		int randNumber1 = UnityEngine.Random.Range(1, 4);
		int randNumber2 = UnityEngine.Random.Range(1, 4);

		switch(type)
		{
		case E_GachaResultType.None:
			return;
		// The new marker shows for Newest and Changed and is hidden for CanChange and Same.
		case E_GachaResultType.Newest:
			newMaker.gameObject.SetActive(true);
			txtStep1_TypeKey = "txtGachaResultIsNewItem_Step1_Type" + randNumber1;
			txtStep3_TypeKey = "txtGachaResultIsNewItem_Step3_Type" + randNumber2;
			break;

		case E_GachaResultType.CanChange:
			newMaker.gameObject.SetActive(false);
			txtStep1_TypeKey = "txtGachaResultCanChange_Step1_Type" + randNumber1;
			txtStep3_TypeKey = "txtGachaResultCanChange_Step3_Type" + randNumber2;
			break;
			
		case E_GachaResultType.Same:
			newMaker.gameObject.SetActive(false);
			txtStep1_TypeKey = "txtGachaResultIsExistItem_Step1_Type" + randNumber1;
			txtStep3_TypeKey = "txtGachaResultIsExistItem_Step3_Type" + randNumber2;
			break;

		case E_GachaResultType.Changed:
			newMaker.gameObject.SetActive(true);
			txtStep1_TypeKey = "txtGachaResultChangedItem_Step1_Type" + randNumber1;
			txtStep3_TypeKey = "txtGachaResultIsNewItem_Step3_Type" + randNumber2;
			break;
		}

		// The Step1 text goes to the body field and the Step3 text goes to the under field.
		string translation_UnderText = TextManager.GetText(txtStep1_TypeKey);
		string translation_BodyText = TextManager.GetText(txtStep3_TypeKey);
		
		txtGacha_TopBox_Body.text = translation_UnderText;
		txtGacha_TopBox_Under.text = translation_BodyText;
	}
}
