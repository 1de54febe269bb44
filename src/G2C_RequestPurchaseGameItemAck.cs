using System.Collections.Generic;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestPurchaseGameItemAck
[BRIVONOR.Packet(PID_G2C.RequestPurchaseGameItemAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RequestPurchaseGameItemAck
{
//--- 45 line : eResultCode result_code;
	public eResultCode result_code;
//--- 45 line : Vector<L_GameItemInfo> inventory;
	public List<L_GameItemInfo> inventory;
//--- 45 line : int result_ruby;
	public int result_ruby;
//--- 45 line : int result_gold;
	public int result_gold;
//--- 45 line : int result_ticket;
	public int result_ticket;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
