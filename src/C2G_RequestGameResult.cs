//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestGameResult
[BRIVONOR.Packet(PID_C2G.RequestGameResult, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestGameResult
{
//--- 45 line : Int32/int score;
	public int score;
//--- 45 line : Int32/int theme_idx;
	public int theme_idx;
//--- 45 line : Int32/int music_idx;
	public int music_idx;
//--- 45 line : Byte played_array;
	public byte played_array;
//--- 45 line : int reward;
	public int reward;
//--- 45 line : short jackpot;
	public short jackpot;
//--- 45 line : short awesome;
	public short awesome;
//--- 45 line : short good;
	public short good;
//--- 45 line : short miss;
	public short miss;
//--- 45 line : short max_combo;
	public short max_combo;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
