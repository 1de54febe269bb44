/*
 * Picks a weighted random key from a list of entries, each owning a half-open slice of one integer
 * range. LoadObjects fills the list from the saved data for one theme, and CalcHeadAndTail then
 * lays the slices end to end. Roll depends on those slices already being set. The editor helpers
 * add, remove or clear entries directly.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable] public class DiceItemData
{
public int ID;
public int Percent;
}

//빈도수 리스트를 가짐.
[System.Serializable]
public class Dice : MonoBehaviour
{
	[System.Serializable]
	public class INFO
	{
		public int m_Key;
		public float m_Probabililty;

		public int m_nHead; 	// 머리
		public int m_nTail; 	// 꼬리

		/// <summary>
		/// Each slice starts where the previous one ended and is 100 units per probability point,
		/// so a weight of 30 after a tail of 2000 gives head 2000 and tail 5000. A previous tail
		/// above MAX_TAIL leaves head and tail unchanged.
		/// </summary>
		public void Create(int _nPrevTail){
            if (_nPrevTail > MAX_TAIL) return;

			m_nHead = _nPrevTail;
			m_nTail = m_nHead + (int)(m_Probabililty * 100);
		}
		/// <summary>
		/// Half-open test, so a number equal to the tail belongs to the next entry and neighbouring
		/// slices never overlap.
		/// </summary>
		public bool IsRange(int _nNum){
			if(m_nHead <= _nNum && _nNum < m_nTail){
				return true;
			}
			return false;
		}
	}

	#region  Variable.
	//최대 값.
	private const int MAX_TAIL = 10000;

	[HideInInspector]
	public INFO[] m_Infos = new INFO[0];	//빈도수 리스트.
	
	[HideInInspector]
	public int m_eReminderKey = -1;

	public List<DiceData> SaveData__DiceDatas;
	public int _themeID;

	public int ThemeValue;
	#endregion
	
	#region  DiceSystem.
	public int Roll()
	{
        _themeID = DataManager.inst.themeIdx;

		// The last tail is the sum of all slices, capped so that slices past 10000 can't be hit.
		// With weights 30 and 70 the tails are 3000 and 10000, so 2999 returns the first key and
		// 3000 the second.
		int nTail = m_Infos[m_Infos.Length-1].m_nTail;
		if(nTail > MAX_TAIL){
			nTail = MAX_TAIL;
		}
		int nNum = Random.Range(0, nTail);
		foreach(INFO INFO in m_Infos){
			if(INFO.IsRange(nNum)){
				Debug.Log("Key - : " + INFO.m_Key + "   " + "Random - : " + nNum);
				return INFO.m_Key;
			}
		}
		// Reached when no slice holds the number, e.g. when every tail is still zero.
		return -1;
	}
	#endregion



	#region  Editor Extension
	public void AddObject()
	{	//리스트 내 오브젝트를 추가한다.
		INFO Sub = new INFO();
		
		//System.Array에 있는 Resize static method를 사용해서 맨 마지막칸을 추가함.
		System.Array.Resize(ref m_Infos, m_Infos.Length + 1);
		m_Infos[m_Infos.Length - 1] = Sub;
	}

	public void RemoveObject(int _nIndex)
	{	//리스트 내 오브젝트를 삭제한다.
		for (int i = _nIndex; i < m_Infos.Length - 1; ++i)
		{	//하나씩 뒤의 것을 앞으로 가져오기.
			m_Infos[i] = m_Infos[i + 1];
		}
		//마지막 칸을 없애기.
		System.Array.Resize(ref m_Infos, m_Infos.Length - 1);
	}

	public void ClearObject()
	{	//리스트 전체 초기화.
		System.Array.Resize(ref m_Infos, 0);
	}

	public void SaveObjects() {
		SaveData.Instance.Save(PathManager.inst.Dice,SaveData__DiceDatas);
	}

	public void LoadObjects() {

		List<DiceData> getData = SaveData.Instance.Load(PathManager.inst.Dice,typeof(List<DiceData>)) as List<DiceData>;

		if(m_Infos == null) {
			m_Infos = new INFO[0];
		}else {
			ClearObject();
		}

		if(getData == null || getData.Count < 1) {
			Debug.LogError("Loaded Dice Data is wrong.");
			return;
		}
		
		// A theme index out of range is clamped to the nearest valid one instead of aborting.
		if(_themeID >= getData.Count) {
			Debug.LogError("ThemeIndex [ " + _themeID + " ] is wrong.  Edited Index: " + (getData.Count-1));
			_themeID = (getData.Count-1);
		}
		else if(_themeID < 0) {
			Debug.LogError("ThemeIndex [ " + _themeID + " ] is wrong.  Edited Index: " + 0);
			_themeID = 0;
		}

		// Runs exactly once, for the clamped theme index.
		for(int i = _themeID; i == _themeID; ++i) {
            for(int j = 0; j < getData[i].items.Count; ++j) {
                INFO info = new INFO();
                info.m_Key = getData[i].items[j].ID;
                // The integer Percent becomes the weight, so Create turns it into Percent times
                // 100 units.
                info.m_Probabililty = getData[i].items[j].Percent;

                System.Array.Resize(ref m_Infos, m_Infos.Length + 1);
                m_Infos[m_Infos.Length - 1] = info;
            }
		}
		CalcHeadAndTail();
	}

	/// <summary>
	/// Adds onto the value passed in, so start from zero for a plain total.
	/// </summary>
	public void CalcTotalProbablility(ref float _fOut)
	{
		for(int i = 0; i < m_Infos.Length; ++i)
		{
			_fOut += m_Infos[i].m_Probabililty;
		}
	}
	#endregion

	public void CalcHeadAndTail()
	{	//Index마다의 꼬리를 구한다 - 이전값까지를 합함.
		for(int i = 0; i < m_Infos.Length; ++i){
			if(i == 0){
				m_Infos[0].Create(0);
			}else{
				m_Infos[i].Create(m_Infos[i-1].m_nTail);
			}
		}
	}
}
