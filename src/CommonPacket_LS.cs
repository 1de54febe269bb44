/*
 * Declares two data classes made only of public fields and no methods, one per packet type. Each
 * is tagged with a packet attribute that gives an id from PID_C2L or PID_L2C and a log type.
 * Whatever builds, sends or reads these objects fills and consumes the fields.
 */
using System;
using System.Collections.Generic;
using System.Net;
using BRIVONOR;
using UnityEngine;

/// <summary>
/// The attribute links this class to the Login id and the NameOnly log type.
/// </summary>
[Packet(PID_C2L.Login, PacketLogType.NameOnly)]
public class C2L_Login
{
    public LoginPlattform login_platform;
    public string device_type;
    public string device_serial;
    public string os_version;
    public string push_token;
    public string game_version;
    public bool be_wifi_use;
    public string usn;
    public string language;
    public string game_access_token;
}

[Packet(PID_L2C.LoginAck, PacketLogType.Detail)]
public class L2C_LoginAck
{
    public int return_code;

    public int userIndex;
    public long connectionKey;

    public IPAddress hostIp;
    public short port;
    public DateTime server_time;
    public bool is_OldVersion;
    public string redirectURL;

    public bool bCreateNew;
    public string nickname;
    public long nickname_no;

    public int ruby;
    public int gold;
    public int total_gold;

    public int ticket;
    public DateTime ticket_recharged_at;

    public int today_play_count;
    /// <summary>
    /// Held in a byte, so it can only range from 0 to 255.
    /// </summary>
    public byte today_reward_count;
    public int roulett_idx;
    public bool is_get_login_reward;

    public DateTime drop_at;
    public int max_reward_value;
    public int total_reward_value;

    public bool is_already_recommend_friend;

    /// <summary>
    /// These lists have no initializer, so each stays null until something assigns it.
    /// </summary>
    public List<L_MyTheme> theme_info;
    public List<L_MyStruct> struct_info;
    public List<L_GameItemInfo> normal_inventory;
}
