// Price and level needed to unlock a machine slot (ParsingProductPurchase).
public class ProductLockData
{
	/// <summary>
	/// A plain holder: every field is zero until the parser sets it.
	/// </summary>
	public int iIndex;
	public int iLv;
	public int iGold;
	public int iCash;
	public int iAddCost;
}
