//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestUpdateNickName
[BRIVONOR.Packet(PID_C2G.RequestUpdateNickName, BRIVONOR.PacketLogType.NameOnly)]
public class C2G_RequestUpdateNickName
{
//--- 45 line : string nickname;
	public string nickname;
//--- 45 line : string profile_img_url;
	public string profile_img_url;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
