/*
 * Holds app-wide mutable state as public static fields shared across scenes, plus lookups into the
 * downloaded music list. Each music property scans ReceivedData.inst.gameConfig.music_data in
 * order for the entry whose music_idx equals currMusicIndex, and returns an empty string or 0 when
 * none matches, so that config must be loaded first. The difficulty helpers map a level value to
 * its position in a song's level list. initMusicChoiceVariables clears the selection fields that
 * getGameDifficulty reads.
 */
using UnityEngine;
using System;

public class GlobalVar : MonoBehaviour {
	/// <summary>
	/// The platform flags are computed once, at type initialisation, from Application.platform.
	/// </summary>
	public static bool isAndroidOrIPhonePlatform = (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer);
	public static bool isAndroidPlatform = (Application.platform == RuntimePlatform.Android); // is android (using lack touch event issue).
	public static bool isIPhonePlatform = (Application.platform == RuntimePlatform.IPhonePlayer);
	public static bool isPlayAgain = false;
	public static int prevMusicIndex = 0;
	public static int currMusicIndex = 0;
	public static bool prevKeySettingIsHalf = false; // when play again top pop up active, save key option.
	public static bool isMusicSelectEnabled = false;
	public static int musicMessageIndex = 0;
	public static byte musicLevel = 0;
	public static int rankNameSeperateNum = 20;
	public static bool isOutGamePlay = false;
	public static Int16 maxMailCount = 99;
	public static bool isLookedMailBox = false;
	public static bool isFacebookLoginingCoerciveReturn = false;
	public static bool enableToTouchThemeMascot = true;
	public static bool enableToTouchGacha = true;
	public static int attendanceRewardTotal = 8;
	public static int curCoinEffect = 0;
	public static bool isClickedMusicListBottom = false;
	public static bool isMusicListTabScroll = false;
	public static string inputNickname = string.Empty;
	public static string inputRecommendedNickname = string.Empty;
	public static bool isOpenedEventPopups = false;
	public static bool isAliveNetwork = false;
	public static bool isCalledGameCenter = false;
	public static bool isRegister = false;
	public static MainSystemManager.PREFAB_INDEX nextPage = MainSystemManager.PREFAB_INDEX.LOBBY;
	public static string MemberConversionsJsonData = string.Empty;
	public static bool tipDialog_TestMode = false;
	public static bool gachaResult_TestMode = false;
	public static DateTime dtPrevGetMailTime;
	public static DateTime dtPrevGetFriendsListTime;
	public static int friendsHeartSendRemindTime = 0;
	/// <summary>
	/// new DateTime() is DateTime.MinValue, so any real time compares later than this until it is
	/// set.
	/// </summary>
	public static DateTime dtHeartSendUnLockTime = new DateTime();
	public static bool ingame_autoPlay = false;
	public static bool ingame_fastMode = false;
	public static bool isLoginStep = true;
	public static bool isFirstScene = false;
	public static long lastSendedIndexOfAdminNotice = 0; // 마지막으로 보낸 어드민 노드 인덱스 번호

	// muisc complete
	public static string MusicTitleName {
		get {
			// Index 0 and below count as the tutorial here. The asset and BPM lookups below
			// special-case only negative indices, so for them index 0 still searches the list.
			if (currMusicIndex < 1) return "Tutorial";

			string val = string.Empty;
			int max = ReceivedData.inst.gameConfig.music_data.Count;

			for (int i = 0; i < max; i++) {
				MusicData md = ReceivedData.inst.gameConfig.music_data [i];
				if (md.music_idx == currMusicIndex) {
					val = md.title;
					break;
				}
			}

			return val;
		}
	}

	// muisc complete
	public static string MusicLevel {
		get {
			if (currMusicIndex < 1) return "Lv.1 ";

			string val = string.Empty;
			int max = ReceivedData.inst.gameConfig.music_data.Count;

			for (int i = 0; i < max; i++) {
				MusicData md = ReceivedData.inst.gameConfig.music_data [i];
				if (md.music_idx == currMusicIndex) {
					// KeySetting.difficulty selects the entry in this song's level list; e.g.
					// levels [3,7,11] with difficulty 1 give "Lv.7 " with a trailing space.
					val = "Lv." + md.level[KeySetting.difficulty].ToString() + " ";
					break;
				}
			}

			return val;
		}
	}

	// muisc complete
	public static string MusicImageAsset {
		get {
			if (currMusicIndex < 0) return string.Empty;
			
			string val = string.Empty;
			int max = ReceivedData.inst.gameConfig.music_data.Count;

			for (int i = 0; i < max; i++) {
				MusicData md = ReceivedData.inst.gameConfig.music_data[i];
				if (md.music_idx == currMusicIndex) {
					val = md.image_asset;
					break;
				}
			}

			return val;
		}
	}

	// music complete
	public static string MusicFileAsset {
		get {
			if (currMusicIndex < 0) return "Tutorial";
			
			string val = string.Empty;
			int max = ReceivedData.inst.gameConfig.music_data.Count;

			for (int i = 0; i < max; i++) {
				MusicData md = ReceivedData.inst.gameConfig.music_data[i];
				if (md.music_idx == currMusicIndex) {
					val = md.file_asset;
					break;
				}
			}

			return val;
		}
	}

	// music complete
	public static int MusicBPM {
		get {
			// Falls back to 135 for negative indices; a positive index missing from the list
			// yields 0.
			if (currMusicIndex < 0) return 135;
			
			int val = 0;
			int max = ReceivedData.inst.gameConfig.music_data.Count;

			for (int i = 0; i < max; i++) {
				MusicData md = ReceivedData.inst.gameConfig.music_data[i];
				if (md.music_idx == currMusicIndex) {
					val = md.bpm;
					break;
				}
			}
			
			return val;
		}
	}

	#region ## Utillity ##
	/// <summary>
	/// Once the text is at least length long, it is cut to its first length characters and "..." is
	/// appended, so "abcde" with length 5 becomes "abcde...". Shorter text is returned as is, and
	/// null or empty gives empty.
	/// </summary>
	public static string WordLengthCalculator(string strBody, int length) {
		if (string.IsNullOrEmpty(strBody)) {
			return string.Empty;
		}
		if (strBody.Length >= length) {
			strBody = strBody.Substring(0, length) + "...";
		}
		return strBody;
	}
	
	// 현재 선택된 곡의 단계
	public static int getGameDifficulty() {
		int maxIndex = ReceivedData.inst.gameConfig.music_data.Count;
		MusicData md;
		for (int i = 0; i < maxIndex; i++) {
			md = ReceivedData.inst.gameConfig.music_data [i];

			if (md == null) continue;

			if (md.music_idx == GlobalVar.musicMessageIndex) {
				int maxLevel = md.level.Count;
				
				for (int j = 0; j < maxLevel; j++) {
					if (md.level[j] == GlobalVar.musicLevel) {
						return j;
					}
				}
			}
		}
		return 0;
	}

	// 특정 곡의 단계
	public static int getGameDifficulty(int __musicIdx, int __musicLevel) {
		int maxIndex = ReceivedData.inst.gameConfig.music_data.Count;
		MusicData md;
		for (int i = 0; i < maxIndex; i++) {
			md = ReceivedData.inst.gameConfig.music_data [i];

			if (md == null) continue;

			if (md.music_idx == __musicIdx) {
				int maxLevel = md.level.Count;
				
				for (int j = 0; j < maxLevel; j++) {
					if (md.level[j] == __musicLevel) {
						return j;
					}
				}
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Resets the selection fields that the parameterless getGameDifficulty reads.
	/// </summary>
	public static void initMusicChoiceVariables() {
		isMusicSelectEnabled = false;
		musicMessageIndex = 0;
		musicLevel = 0;
	}
	#endregion
}
