//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestGameConfig
[BRIVONOR.Packet(PID_C2G.RequestGameConfig, BRIVONOR.PacketLogType.None)]
public class C2G_RequestGameConfig
{
//--- 45 line : Int16/short music_version;
	public short music_version;
//--- 45 line : Int16/short theme_version;
	public short theme_version;
//--- 45 line : Int16/short struct_version;
	public short struct_version;
//--- 45 line : Int16/short visitor_version;
	public short visitor_version;
//--- 45 line : Int16/short shop_version;
	public short shop_version;
//--- 45 line : Int16/short gameitem_version;
	public short gameitem_version;
//--- 45 line : short roulett_version;
	public short roulett_version;
//--- 45 line : Int16/short string_version;
	public short string_version;
//--- 45 line : Int16/short ad_version;
	public short ad_version;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
