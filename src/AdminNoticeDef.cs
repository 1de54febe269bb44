/*
 * Copies the sequence number, title, body, admin id, language and date window of a received notice
 * into this derived object.
 */
using UnityEngine;

public class AdminNoticeDef : L_AdminNotice
{
    public void SetData(L_AdminNotice packet)
    {
        notice_seq = packet.notice_seq;
        title = packet.title;
        body = packet.body;
        admin_id  = packet.admin_id ;
        language  = packet.language ;

        start_date = packet.start_date;
        end_date = packet.end_date;
    }
}
