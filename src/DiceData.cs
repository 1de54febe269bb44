// The game's saved dice table of one theme (DiceProbabilityList): the weighted outcomes.
using System;
using System.Collections.Generic;

[Serializable]
public class DiceData
{
	public List<DiceItemData> items = new List<DiceItemData>();
}
