/// <summary>
/// What a MailboxItemTemplate row asks of its mailbox list.
/// </summary>
public interface MailUseDelegate
{
	string GetText(MailboxScrollController.eButtonTextType btnType);
	void EndOfInitilizeHandler();
	void SetCurrentPacketData(eMailType __mailtype, int __value, int __idx, string __data);
}
