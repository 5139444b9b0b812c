// One item of an event package (ParsingPayment).
public class EventItemData
{
	/// <summary>
	/// The parser fills these field by field. Any field it skips stays zero or the first member.
	/// </summary>
	public EventPackageItemType eType;
	public int ItemCnt;
	public AssistType eAssistType;
}
