/*
 * Fills a tk2d scroll area with ten clones of a layout prefab, stacked downward, and sets the
 * content length to their total height.
 */
using UnityEngine;

public class ScrollController : tk2dUIBaseDemoController
{
	public tk2dUILayout prefabItem;
	public tk2dUIScrollableArea scrollableArea;

    void CustomizeListObject(Transform contentRoot)
	{

	}

	// populate the scrollview
	void Start()
	{
		// Detaching the template keeps it out of the content container, and deactivating it keeps
		// it hidden.
		prefabItem.transform.parent = null;
		DoSetActive(prefabItem.transform, false);
		
		float yPosition = 0;
		float increment = (prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).y;

        for (int i = 0; i < 10; ++i)
		{
			tk2dUILayout item = Instantiate(prefabItem) as tk2dUILayout;
			item.transform.parent = scrollableArea.contentContainer.transform;
			item.transform.localPosition = new Vector3(0, yPosition, 0);
			DoSetActive(item.transform, true);
			CustomizeListObject(item.transform);
            yPosition -= increment;
		}				
		// yPosition ends at minus ten row heights, so negating it gives the length of the full
		// list.
		scrollableArea.ContentLength = yPosition * -1;		
	}		
}
