/*
 * Loads the sprite collection resource named TestSpriteCollection through tk2dSystem and shows its
 * first sprite on image, logging an error if the load returns null.
 */
using UnityEngine;

public class LoadSpriteCollection_Test : MonoBehaviour {

    public tk2dSprite image;

	void Start () 
    {
        tk2dSpriteCollectionData spriteCollectionData = tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>("TestSpriteCollection");

        if (spriteCollectionData == null)
        {
            Debug.LogError("is null");
            return;
        }

        image.SetSprite(spriteCollectionData, 0);
	}
	
	void Update () {
	
	}
}
