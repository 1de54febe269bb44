using System.Collections.Generic;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestAdminOrder
[BRIVONOR.Packet(PID_C2G.RequestAdminOrder, BRIVONOR.PacketLogType.None)]
public class C2G_RequestAdminOrder
{
//--- 45 line : string order;
	public string order;
//--- 45 line : Vector<int> parameter;
	public List<int> parameter;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
