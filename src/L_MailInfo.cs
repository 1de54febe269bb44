// Data record of the server packets, written from its callers.
using System;

[Serializable]
public class L_MailInfo
{
	public long mail_seq;
	public eMailType mail_type;
	public int mail_value;
	public string data;
	public string friend_nickname;
	public DateTime created_at;
	public DateTime end_at;
}
