/*
 * Fills in the local player's own leaderboard row: nickname, total gold, rank and profile picture.
 * Awake reads the member number and profile image URL from StoveManager. If a PNG named after the
 * member number is already cached in the thumbnail folder, a thumbnail sprite is built from that
 * file. Otherwise the Download coroutine fetches the image, saves it as that PNG and builds the
 * sprite from it. If the download fails, a placeholder picture is used instead. Any existing
 * "Canvas/PictureSprite" child is destroyed first, and SetRank and SetTotalGold update the texts
 * afterwards.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class MyRankItem : MonoBehaviour
{
	public Text rankText;
	
	public tk2dSlicedSprite pictureBGSprite;
	
	public Text nicknameText;
	
	public Text totalGoldText;
	
	/// <summary>
	/// Formatted once in Init with whatever value it holds at Awake; SetTotalGold later replaces
	/// both the field and the text.
	/// </summary>
	public int totalGold;
	
	/// <summary>
	/// Also used as the cached file name, so Init and Download must derive the same path from it.
	/// </summary>
	public long userId;

	public int rank;
	
	public RankScrollController rankScrollController;
	
	void Awake()
	{
		Init ();
	}
	
	private void Init()
	{
		nicknameText.text = GlobalVar.WordLengthCalculator(StoveManager.inst.getNickName(), 20);
		// Uses totalGold as it is at Awake time, before any SetTotalGold call.
		totalGoldText.text = RetroUtil.inst.numberTransform.GetCommaNumber__ToString(totalGold);
		
		string temp = StoveManager.inst.getUserStatus.login_info.member_no.ToString();
		// member_no is turned into text and then parsed to a long, e.g. 12345 becomes userId
		// 12345.
		userId = Convert.ToInt64(temp);
		Debug.Log("my userID = " + userId);
		
		string url = StoveManager.inst.getUserStatus.login_info.profile_img_url;
		Debug.Log("my user url = " + url);
		
		
		string strFullPath = PBX_Text.GetDocumentsFilePath(gpGlobalPath.__Dir__Thumbnail__Stove);
		// For userId 12345 the path becomes the thumbnail folder followed by "12345.png"; Download
		// writes to the same path, so a later Init finds the cached file.
		string fileName = userId + ".png";
		strFullPath += fileName;
		Debug.Log("fullPath to load = " + strFullPath);
		
		if (File.Exists(strFullPath))
		{
			Debug.Log("begin load user picture file");
			
			// Drops the last four characters, the ".png" extension, so ThumbnailMgr receives
			// ".../12345" rather than ".../12345.png".
			string _fullPath = strFullPath.Substring(0, strFullPath.Length - 4);
			
			Transform picTransform = base.gameObject.transform.Find("Canvas/PictureSprite");
			if (picTransform)
			{
				// Unity's Destroy takes effect at the end of the frame, so the old child and the
				// new sprite of the same name exist together until then.
				Destroy(picTransform.gameObject);
				
				tk2dSprite sp = ThumbnailMgr.GetThumbnail (_fullPath);
				// Layer 16, the name "PictureSprite" and the "Canvas" parent are set the same way
				// in every branch that creates the picture.
				sp.gameObject.layer = 16;
				sp.gameObject.name = "PictureSprite";
				sp.transform.parent = gameObject.transform.Find("Canvas");
				
				Vector3 newPos = gameObject.transform.Find("Canvas/PictureBGSprite").GetComponent <tk2dSprite>().transform.localPosition;
				// One unit less z than the background sprite, so the picture and its frame do not
				// share a depth.
				newPos.z -= 1;
				sp.transform.localPosition = newPos;
				
				// The same uniform 1.7 scale is used for the cached, downloaded and placeholder
				// pictures.
				sp.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
			}
			else
			{
				tk2dSprite sp = ThumbnailMgr.GetThumbnail (_fullPath);
				sp.gameObject.layer = 16;
				sp.gameObject.name = "PictureSprite";
				sp.transform.parent = gameObject.transform.Find("Canvas");
				
				Vector3 newPos = gameObject.transform.Find("Canvas/PictureBGSprite").GetComponent <tk2dSprite>().transform.localPosition;
				newPos.z -= 1;
				sp.transform.localPosition = newPos;
				
				sp.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
			}

		}
		else
		{
			Debug.Log("begin download user picture");
			
			Transform picTransform = base.gameObject.transform.Find("Canvas/PictureSprite");
			if (picTransform)
			{
				// The old picture is removed before the download starts, so the row has no picture
				// until the coroutine creates one.
				Destroy(picTransform.gameObject);
				
				// download!
				StartCoroutine(Download(url));
			}
			else
			{
				// download!
				StartCoroutine(Download(url));
			}
			
		}
	}
	
	public void SetRank(int _rank)
	{
		rank = _rank;
		rankText.text = rank.ToString();
	}
	
	public void SetTotalGold(int _totalGold)
	{
		totalGold = _totalGold;
		// Zero is written as a plain "0" instead of going through the comma formatter.
		if(totalGold == 0)
			totalGoldText.text = "0";
		else
			totalGoldText.text = RetroUtil.inst.numberTransform.GetCommaNumber__ToString(totalGold);
	}
	
	
	IEnumerator Download(string url) 
	{
		// Yielding the WWW object suspends the coroutine until the request finishes, successfully
		// or not.
		WWW www = new WWW(url);
		
		yield return www;
		
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.Log("www.error = " + www.error);
			
			// put fake pic
			string strFullPath = PBX_Text.GetDocumentsFilePath("Assets/21.Leaderboard/Textures/profile_pic");
			
			// The placeholder is not cached, so the next Init tries the download again.
			tk2dSprite sp = ThumbnailMgr.GetThumbnail (strFullPath);
			sp.gameObject.layer = 16;
			sp.gameObject.name = "PictureSprite";
			sp.transform.parent = gameObject.transform.Find("Canvas");
			
			// This path is looked up under "Canvas", as in Init.
			Vector3 picPos = gameObject.transform.Find("Canvas/PictureBGSprite").GetComponent <tk2dSprite>().transform.localPosition;
			picPos.z -= 1;
			sp.transform.localPosition = picPos;
			sp.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
			// Ends the coroutine here, so nothing is encoded or written to disk for a failed
			// download.
			yield break;
		}
		
		
		Texture2D tex = www.texture;
		// The pixels are copied into an ARGB32 texture without mipmaps and that copy is encoded to
		// PNG, while the on-screen sprite below is built from the downloaded texture itself.
		Texture2D newTexture = new Texture2D(tex.width, tex.height, TextureFormat.ARGB32, false);
		newTexture.SetPixels(0, 0, tex.width, tex.height, tex.GetPixels());
		newTexture.Apply();
		
		
		
		byte[] bytes = newTexture.EncodeToPNG();
		
		
		// create character folder
		FileManager.Instance.CheckAndCreateDirectory (PBX_Text.GetDocumentsFilePath(gpGlobalPath.__Dir__Thumbnail__Stove));
		
		// save file
		string fileName = PBX_Text.GetDocumentsFilePath(gpGlobalPath.__Dir__Thumbnail__Stove);
		// Same folder and "<userId>.png" name that Init checks.
		fileName += userId + ".png";
		
		try
		{
			File.WriteAllBytes(fileName, bytes);
		}
		catch(Exception e)
		{
			// A failed write is only logged; the sprite is still created below, but the next Init
			// will download again.
			Debug.Log("File.WriteAllBytes exception caught: " + e.ToString());
		}
		
		tk2dSpriteCollectionSize overrideSize = tk2dSpriteCollectionSize.ForTk2dCamera();
		
		// The anchor is the texture centre, computed with integer division, e.g. a 101x75 texture
		// gives (50, 37).
		GameObject obj = tk2dSprite.CreateFromTexture(tex, overrideSize, new Rect (0f, 0f, tex.width, tex.height), new Vector2 (tex.width / 2, tex.height / 2));
		obj.transform.parent = transform.Find("Canvas");
		obj.name = "PictureSprite";
		obj.layer = 16;

		// 위치, 크기 계산
		Vector3 newPos = pictureBGSprite.transform.localPosition;
		// This path positions from the pictureBGSprite field, while Init and the error path look
		// the background up by its path under "Canvas".
		newPos.z -= 1;
		obj.transform.localPosition = newPos;
		obj.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);

		// order(important)
		obj.GetComponent <tk2dSprite>().Collection.gameObject.transform.parent = obj.transform;
	}
}
