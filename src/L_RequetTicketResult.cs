// Data record of the server packets, written from its callers.
using System;

[Serializable]
public class L_RequetTicketResult
{
	public long nickname_no;
	public eResultCode result_code;
}
