using System;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestThemeMusicSelectAck
[BRIVONOR.Packet(PID_G2C.RequestThemeMusicSelectAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RequestThemeMusicSelectAck
{
//--- 45 line : Int32/int music_idx;
	public int music_idx;
//--- 45 line : Byte array_count;
	public byte array_count;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
