/*
 * Keeps a rolling on-screen log for debugging. When UseIt is on, Start pre-fills the list with 80
 * empty strings. AddLog then appends each message and drops the oldest, so the list stays at 80
 * entries. OnGUI draws every entry as a button in two columns of 40.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyDebug : MonoBehaviour
{
	private const int MAX_LOG_COUNT = 80;
	private static MyDebug _inst;
	public List<string> logs = new List<string>(MAX_LOG_COUNT);
	
	// Inspector view
	public bool UseIt = false;
	
	/**-------------------------------------------------------------
	 * @info singletone
	-------------------------------------------------------------*/
	public static MyDebug inst
	{
		get
		{
			// The instance is looked up in the scene only until one is found and cached. While
			// none exists, each access logs an error and returns null.
			if (_inst == null)
			{
				_inst = GameObject.FindObjectOfType<MyDebug>();
				
				if (_inst == null)
				{
					Debug.LogError("dont found MyDebug");
					return null;
				}
				
				return _inst;
			}
			else
			{
				return _inst;
			}
		}
	}

	void Start()
	{
		if( UseIt == false )
			return;

		// Pre-filling with empty strings keeps the count at MAX_LOG_COUNT from the start, so the
		// first real messages appear in the bottom rows.
		for (int i = 0; i < MAX_LOG_COUNT; ++i)
		{
			string str = string.Empty;
			logs.Add(str);
		}
	}
	
	public void AddLog(string msg)
	{
		if( UseIt == false )
			return;
		
		logs.Add(msg);
		
		// Only one entry is removed per call, which is enough because Start already filled the
		// list to its cap.
		if (logs.Count > MAX_LOG_COUNT)
		{
			logs.RemoveAt(0);
		}
	}
	
	public void OnGUI()
	{
		for(int i = 0; i < logs.Count; ++i)
		{
			int col = 0;
			// Rows 0 to 39 go in the left column and rows 40 to 79 in the right. For example, i =
			// 45 gives col = 1 and y = (45 - 40) × 2.5% of screen height.
			if( i > (MAX_LOG_COUNT*0.5f)-1 )
				col = 1;
			
			if( logs[i] != null  && !string.IsNullOrEmpty(logs[i]) )
			{
				if (GUI.Button(new Rect(
									Screen.width * 0.25f * col,
									(i - col * MAX_LOG_COUNT * 0.5f) * Screen.height * 0.025f,
									Screen.width * 0.25f, 
									Screen.height * 0.025f
									),
				               logs[i].ToString()))
				{
					// Clicking a button appends that button's row index as a new log line.
					AddLog((i).ToString());
				}
			}
			else
			{
				if (GUI.Button(new Rect(
				Screen.width * 0.25f * col
				, (i - col * MAX_LOG_COUNT * 0.5f) * Screen.height * 0.025f
				, Screen.width * 0.25f, Screen.height * 0.025f)
				, string.Empty))
				{
					AddLog((i).ToString());
				}
			}
		}
	}
}
