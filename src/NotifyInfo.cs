/*
 * Copies a notice packet into a serializable object, keeping the start and end times also as text.
 */
using System;

[Serializable]
public class NotifyInfo : L_NotifyInfo
{
    public string strStartTime = "";
    public string strEndTime = "";

    public NotifyInfo()
    {

    }

    public void SetData( L_NotifyInfo packet)
    {
        seq = packet.seq;
        notify_type = packet.notify_type;
        image_url = packet.image_url;
        redirect_url = packet.redirect_url;

        event_type = packet.event_type;
        event_value = packet.event_value;

        mail_type = packet.mail_type;

        // The time strings are whatever ToString yields for the packet's time values.
        strStartTime = packet.start_time.ToString();
        strEndTime = packet.end_time.ToString();
    }
}
