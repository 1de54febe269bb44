// Data record of the server packets, written from its callers.
using System;

[Serializable]
public class L_AdminNotice
{
	public long notice_seq;
	public string title;
	public string body;
	public string admin_id;
	public string language;
	public DateTime start_date;
	public DateTime end_date;
}
