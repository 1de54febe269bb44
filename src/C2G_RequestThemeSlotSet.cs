//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestThemeSlotSet
[BRIVONOR.Packet(PID_C2G.RequestThemeSlotSet, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestThemeSlotSet
{
//--- 45 line : int theme_idx;
	public int theme_idx;
//--- 45 line : string set_slot;
	public string set_slot;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
