/*
 * Serializable plain record of a user's nickname, number, image URL and gold total.
 */
using UnityEngine;

[System.Serializable]
public class UserProfileInfo {
	public string nickname;
	public long nickname_no;
	public string profile_img_url;
	public int total_gold;
}
