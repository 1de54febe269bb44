/*
 * Stores a double as its text form with a random filler digit after every character, and converts
 * back by reading the even positions. Every change goes through DoubleToCharArr and draws a new
 * filler. The array starts as two zeros, which read back as 0.
 */
using UnityEngine;
using System;
using System.Text;

/// <summary>
/// 값을 암호화 처리하여 보안성 강화 
/// </summary>
[Serializable]
public class HideValue {
	public char[] _charArray = new char[] { '0', '0' };
	private StringBuilder _sb = new StringBuilder();
	
	public void InitValue(double val) {
		_charArray = new char[2];
		_charArray[0] = '0';
		_charArray[1] = '0';

		// Zero or negative input leaves the value at 0.
		if (val <= 0d)
			return;

		AddValue(val);
	}

	public double getValue() {
		return CharArrToDouble(_charArray);
	}

	// 보안 강화를 이용해서 값을 직접 핸들링 하는 경우는 없다.
	public void SetValue(double val) {
		_charArray = DoubleToCharArr(val);
	}

	public double AddValue(double val) {
		double calcVal = CharArrToDouble(_charArray);
		double plusVal = val;
		
		double result = calcVal + plusVal;
		_charArray = DoubleToCharArr(result);
		return result;
	}

	public double RemoveValue(double val) {
		double calcVal = CharArrToDouble(_charArray);
		double plusVal = val;

		double result = calcVal - plusVal;
		_charArray = DoubleToCharArr(result);
		return result;
	}

	private double CharArrToDouble(char[] charArr) {
		if (charArr == null || charArr.Length <= 0) {
			return 0d;
		}

		// The shared builder is cleared both before and after use.
		_sb.Remove(0, _sb.Length);
		for (int i = 0; i < charArr.Length; i++) {
			if (i % 2 == 0) {
				_sb.Append(charArr[i]);
			}
		}
		double returnVal = Convert.ToDouble(_sb.ToString());
		_sb.Remove(0, _sb.Length);
		return returnVal;
	}

	/// <summary>
	/// One filler digit is drawn per call and repeated; e.g. 12.5 with filler 7 becomes
	/// 1,7,2,7,.,7,5,7.
	/// </summary>
	private char[] DoubleToCharArr(double val) {
		string randAny = UnityEngine.Random.Range(0, 10).ToString();

		char[] anyRand = randAny.ToCharArray();
		
		char[] valArr = val.ToString().ToCharArray();

		char[] anyArr = new char[valArr.Length];
		for (int i = 0; i < anyArr.Length; i++) {
			anyArr[i] = anyRand[0];
		}

		char[] returnCharArr = new char[valArr.Length * 2];
		for (int i = 0; i < valArr.Length; i++) {
			returnCharArr[i * 2] = valArr[i];
			returnCharArr[i * 2 + 1] = anyArr[i];
		}
		return returnCharArr;
	}
}
