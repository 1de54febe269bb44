/*
 * Holds inspector references to the sprites and texts of one leaderboard row; it has no behaviour
 * of its own.
 */
using UnityEngine;
using UnityEngine.UI;


public class RankItemTemplate : MonoBehaviour
{
	public tk2dSlicedSprite backgroundSprite;
	
	public tk2dSprite rankSprite;
	
	public tk2dSlicedSprite pictureBGSprite;
	
	public Text rankText;
	
	public tk2dSprite rankBoxSprite;
	
	public Text nicknameText;
	
	public Text scoreText;
	
	public tk2dSprite goldSprite;
}
