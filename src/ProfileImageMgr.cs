/*
 * Downloads profile images one at a time and places each one as a tk2d sprite under a given
 * parent. DrawImage appends a request to itemDefs and, when no download is running, starts
 * coDrawProcess on the first entry. Each run removes its own entry when done and starts the next,
 * so requests are handled in order with one coroutine at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProfileImageMgr : MonoBehaviour
{
    public class ItemDef
    {
        public readonly string profileUrl;
        public readonly Vector3 destPos;
        public readonly Transform destParent;

        public ItemDef(string __profileUrl, Vector3 __destPos, Transform __destParent)
        {
            profileUrl = __profileUrl;
            destPos = __destPos;
            destParent = __destParent;
        }
    }

    public int ThreadCount = 1;
    public List<ItemDef> itemDefs = new List<ItemDef>();
    /// <summary>
    /// True while idle. DrawImage clears it when it starts the chain, and the coroutine sets it
    /// again once the list is empty.
    /// </summary>
    private bool _isCreated = true;

    public void DrawImage(string profileUrl, Vector3 destPos, Transform destParent)
    {
        itemDefs.Add(new ItemDef(profileUrl, destPos, destParent));

        if (_isCreated == true)
        {
            _isCreated = false;
            StartCoroutine(coDrawProcess(itemDefs[0]));
        }
    }

    IEnumerator coDrawProcess(ItemDef curItem)
    {
        Debug.Log("## ProfileImage ##\nLoad Name: " + curItem.profileUrl);

        WWW www = new WWW(curItem.profileUrl);
        yield return www;

        Debug.Log("## ProfileImage ##\nLoad Fin: " + curItem.profileUrl);

        // A failed download is only logged; the entry is still removed and the queue moves on.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("profile load Error.\ncurItem.profileUrl: " + curItem.profileUrl);
        }
        else
        {
            Debug.Log("## ProfileImage ##\nCreate: " + curItem.profileUrl);

            tk2dSpriteCollectionSize sz = tk2dSpriteCollectionSize.ForTk2dCamera();
            Texture2D tex = www.texture;
            // The sprite uses the texture's full rect with its anchor at the centre, so a 128 by
            // 64 image is anchored at (64, 32).
            GameObject obj = tk2dSprite.CreateFromTexture(tex, sz, new Rect(0, 0, tex.width, tex.height), new Vector2(tex.width * 0.5f, tex.height * 0.5f));
            obj.transform.parent = curItem.destParent;
            obj.gameObject.name = "ProfileImage-URL:" + curItem.profileUrl;
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
            // Position is set in world space after parenting, so destPos is not relative to
            // destParent.
            obj.transform.position = curItem.destPos;
            obj.layer = LayerMask.NameToLayer("Popup");

            Debug.Log("## ProfileImage ##\nCreate Fin: " + curItem.profileUrl);
        }

        // Removing the finished entry first keeps itemDefs[0] pointing at the next pending
        // request.
        itemDefs.Remove(curItem);
        if (itemDefs.Count > 0)
        {
            StartCoroutine(coDrawProcess(itemDefs[0]));
        }
        else
        {
            _isCreated = true;
        }
    }
}
