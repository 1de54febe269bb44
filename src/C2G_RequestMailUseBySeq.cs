using System.Collections.Generic;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestMailUseBySeq
[BRIVONOR.Packet(PID_C2G.RequestMailUseBySeq, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestMailUseBySeq
{
//--- 45 line : List<Int64> mails_seq;
	public List<long> mails_seq;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
