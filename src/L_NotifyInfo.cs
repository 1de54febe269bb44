// Data record of the server packets, written from its callers.
using System;

[Serializable]
public class L_NotifyInfo
{
	public int seq;
	public eNotifyType notify_type;
	public string image_url;
	public string redirect_url;
	public int event_type;
	public int event_value;
	public eMailType mail_type;
	public DateTime start_time;
	public DateTime end_time;
}
