/*
 * Gathers static path strings: file extensions, relative data directories and server URL
 * templates. The directories end in a slash so file names can be appended. The server templates
 * carry {0} and {1} placeholders in string.Format style.
 */
using System;
using UnityEngine;

public class gpGlobalPath {
	#region ## Common String Variable ##
	/// <summary>
	/// These fields are public and not readonly, so any code can reassign them for the whole app.
	/// </summary>
	public static string __Empty = string.Empty;
	public static string __Exp_XML = ".xml";
	public static string __Exp_PNG = ".png";
	/// <summary>
	/// Returns ".ios" on iPhone and ".aos" on every other platform, including the editor.
	/// </summary>
	public static string __Exp_AssetBundle { get { if(GlobalVar.isIPhonePlatform) { return ".ios"; } if(GlobalVar.isAndroidPlatform) { return ".aos"; } return ".aos"; } }
	#endregion

	#region ## Common Directory Path ##
	public static string __Dir__Thumbnail__Theme = "data/assets/thumbnail/theme/";
	public static string __Dir__Thumbnail__Mascot = "data/assets/thumbnail/mascot/";
	public static string __Dir__Thumbnail__Music = "data/assets/thumbnail/music2/";		// 2014.09.17 시스템 전면 개편으로 인한 경로 변경.
	public static string __Dir__Thumbnail__OldMusic = "data/assets/thumbnail/music/";
	public static string __Dir__Theme__Atlas = "data/assets/theme/atlas/";
	public static string __Dir__Theme__Animation = "data/assets/theme/animation/";
	public static string __Dir__Common__UI = "data/assets/common/ui/";
	public static string __Dir__Common__Visitor = "data/assets/common/visitor/";
	public static string __Dir__Common__AudioClip = "data/assets/common/audioclip/";
	public static string __Dir__Common__Localizing = "data/assets/common/localizing/";
	public static string __Dir__Common__ScreenShot = "data/assets/common/screenshot/";
	public static string __Dir__Thumbnail__Facebook = "data/assets/thumbnail/facebook/";
	public static string __Dir__Thumbnail__Stove = "data/assets/thumbnail/stove/";

	public static string __Dir__GameConfig__Music = "data/config/music/";
	public static string __Dir__GameConfig__Struct = "data/config/struct/";
	public static string __Dir__GameConfig__Visitor = "data/config/visitor/";

	/// <summary>
	/// This is a file path, not a directory, so it has no trailing slash.
	/// </summary>
	public static string __Dir__GameInfoPath = "data/gameInfo.txt";
	public static string __Dir_Music = ("data/music2/");
	public static string __Dir_OldMusic = ("data/music/");
	public static string __music = "music/";
	#endregion

	#region ## Real Server Path ##
	/// <summary>
	/// Each server path is rebuilt from SelectServer.inst.FTP_HOST on every read, so it reflects
	/// the host current at that moment and needs that instance to exist.
	/// </summary>
	public static string realServerPath_Theme { get { return SelectServer.inst.FTP_HOST + "theme/{0}/{1}"; } }
	public static string realServerPath_Visitor { get { return SelectServer.inst.FTP_HOST + "visitor/{0}"; } }
	public static string realServerPath_ThemeAudioClip { get { return SelectServer.inst.FTP_HOST + "theme/{0}"; } }
	/// <summary>
	/// This one has no subdirectory; {0} follows the host directly.
	/// </summary>
	public static string realServerPath_Localizing { get { return SelectServer.inst.FTP_HOST + "{0}"; } }
	public static string realServerPath_CommonUI { get { return SelectServer.inst.FTP_HOST + "theme/{0}"; } }
	public static string realServerPath_Config_Music { get { return SelectServer.inst.FTP_HOST + "musicdata/{0}"; } }
	public static string realServerPath_Config_Struct { get { return SelectServer.inst.FTP_HOST + "structdata/{0}"; } }
	public static string realServerPath_Config_Visitor { get { return SelectServer.inst.FTP_HOST + "visitordata/{0}"; } }
	#endregion
}
