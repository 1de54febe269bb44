// Stand-in for the game's servers: the data files (stubs/GameServer/data) the answers are computed from.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace GameServerStandIn
{
	/// <summary>game.json: the game config's numbers and file names, the start of a new account, the nickname rules.</summary>
	public class GameSettings
	{
		public short max_oxygen;
		public short recharge_second;
		public short replay_cost;
		/// <summary>The version of every config part (music, theme, struct, visitor, shop, game item, roulette).</summary>
		public short config_version;
		public string music_file_name;
		public string struct_file_name;
		public string visitor_file_name;
		public string theme_sound;
		public string theme_ui;
		public List<L_langData> lang_data = new List<L_langData>();
		public bool isReview;
		public eModeType selected_mode;
		public eGameMoneyType gacha_cost_type;
		public int gacha_cost_value;
		public int reward_count_goal;
		/// <summary>A client whose game_version is lower is told is_OldVersion and sent to redirect_url.</summary>
		public string min_game_version;
		public string redirect_url;
		public NewAccount new_account = new NewAccount();
		public NicknameRules nickname = new NicknameRules();
	}

	public class NewAccount
	{
		public int gold;
		public int ruby;
		public List<int> themes = new List<int>();
		public List<L_GameItemInfo> items = new List<L_GameItemInfo>();
		/// <summary>Decorations owned from the start: the tutorial's free one, which its draw gives with no server call.</summary>
		public List<L_MyStruct> structs = new List<L_MyStruct>();
	}

	public class NicknameRules
	{
		public int max_length;
		public List<string> banned_words = new List<string>();
	}

	/// <summary>shop.json: the shop items and packages of the game config.</summary>
	public class ShopFile
	{
		public List<L_ShopItemInfo> items = new List<L_ShopItemInfo>();
		public List<L_ShopPackageItemInfo> packages = new List<L_ShopPackageItemInfo>();
	}

	/// <summary>mails.json: a mail every new account finds in its mailbox, valid for days from the account's start.</summary>
	public class MailTemplate
	{
		public eMailType mail_type;
		public int mail_value;
		public string data;
		public string friend_nickname;
		public int days;
	}

	/// <summary>users.json: another player; status is what the player is to every new account (1 friend, 4 asks to be one, 5 suggested).</summary>
	public class OtherUser
	{
		public string nickname;
		public long nickname_no;
		public string profile_img_url;
		public int total_gold;
		public int status;
	}

	public partial class GameData
	{
		public GameSettings settings;
		public List<L_ThemeData> themes;
		public ShopFile shop;
		public List<L_GameItemData> items;
		public List<L_RoulettData> roulette;
		public List<L_NotifyInfo> notices;
		public List<MailTemplate> mails;
		public List<OtherUser> users;
		/// <summary>config/&lt;music/struct/visitor_file_name&gt;: the files the CDN serves as musicdata/, structdata/, visitordata/.</summary>
		public List<L_MusicData> music;
		public List<L_StructData> structs;
		public List<L_VisitorData> visitors;

		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			ReadCommentHandling = JsonCommentHandling.Skip,
			AllowTrailingCommas = true,
			Converters = { new JsonStringEnumConverter() },
		};

		public static GameData Load(string dir)
		{
			GameData data = new GameData();
			data.settings	= Json<GameSettings>(dir, "game.json");
			data.themes		= Json<List<L_ThemeData>>(dir, "themes.json");
			data.shop		= Json<ShopFile>(dir, "shop.json");
			data.items		= Json<List<L_GameItemData>>(dir, "items.json");
			data.roulette	= Json<List<L_RoulettData>>(dir, "roulette.json");
			data.notices	= Json<List<L_NotifyInfo>>(dir, "notices.json");
			data.mails		= Json<List<MailTemplate>>(dir, "mails.json");
			data.users		= Json<List<OtherUser>>(dir, "users.json");
			data.lobby		= Json<LobbyFile>(dir, "lobby.json");
			data.friends	= Json<FriendRules>(dir, "friends.json");
			data.music		= Xml<List<L_MusicData>>(dir, data.settings.music_file_name);
			data.structs	= Xml<List<L_StructData>>(dir, data.settings.struct_file_name);
			data.visitors	= Xml<List<L_VisitorData>>(dir, data.settings.visitor_file_name);
			data.play		= Json<PlaySettings>(dir, "play.json");
			data.gacha		= Json<List<GachaTable>>(dir, "gacha.json");
			return data;
		}

		static T Json<T>(string dir, string file)
		{
			return JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(dir, file)), options);
		}

		static T Xml<T>(string dir, string file)
		{
			using (FileStream stream = File.OpenRead(Path.Combine(dir, "config", file)))
			{
				return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
			}
		}

		public L_ThemeData Theme(int themeIdx)
		{
			return themes.Find(t => t.theme_idx == themeIdx);
		}

		public OtherUser User(long nicknameNo)
		{
			return users.Find(u => u.nickname_no == nicknameNo);
		}
	}
}
