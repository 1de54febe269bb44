/*
 * Instantiates the VisitorManager_0 prefab from Resources under this object and returns its
 * BackDancerManager in a one-slot array; each call rebuilds the array and creates a new instance.
 */
using UnityEngine;

public class BackDancerLoader : MonoBehaviour
{
    const string themePath = "Prefabs/InGameVisitor/VisitorManager_{0}";
    public BackDancerManager[] backDancerManagers = new BackDancerManager[1];

    public BackDancerManager[] GetBackDancerManagers()
    {
        backDancerManagers = new BackDancerManager[1];
        for (int i = 0; i < backDancerManagers.Length; i++)
        {
            var go = Instantiate(Resources.Load(string.Format(themePath, i)) as GameObject) as GameObject;
            go.transform.parent = transform;
            backDancerManagers[i] = go.GetComponent<BackDancerManager>();
        }
        return backDancerManagers;
    }
}
