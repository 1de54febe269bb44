/*
 * Provides one shared instance through inst, created with new on first access rather than found in
 * the scene, together with a nested config type held in a private field.
 */
using UnityEngine;

public class SurvivalItemManager
{
	private static SurvivalItemManager _inst;

	private SurvivalItemConfig survivalItemConfig;

	// Constructor.
	public SurvivalItemManager()
	{
		
	}

	// Singleton.
	public static SurvivalItemManager inst
	{
		get
		{	
			if (_inst == null)
			{
				_inst = new SurvivalItemManager();
			}
			return _inst;
		}
	}
	
	// item config
	public void SetGameItemConfig()
	{
		
	}

	public class SurvivalItemConfig
	{
		public SurvivalItemConfig()
		{

		}
	}
}
