using System.Collections.Generic;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestMusicInfoListAck
[BRIVONOR.Packet(PID_G2C.RequestMusicInfoListAck, BRIVONOR.PacketLogType.None)]
public class G2C_RequestMusicInfoListAck
{
//--- 45 line : List<L_MusicInfo> info;
	public List<L_MusicInfo> info;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
