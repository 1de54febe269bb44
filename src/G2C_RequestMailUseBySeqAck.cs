//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestMailUseBySeqAck
[BRIVONOR.Packet(PID_G2C.RequestMailUseBySeqAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RequestMailUseBySeqAck
{
//--- 45 line : eResultCode result_code;
	public eResultCode result_code;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
