// Sell price and material experience of a monster grade (ParsingMonsterSell).
public class MonsterSellData
{
	public int Grade;
	public DNA eType;
	/// <summary>
	/// Starts empty, never null, until ParsingMonsterSell sets the name.
	/// </summary>
	public string strName = string.Empty;
	public int MaxLv;
	public int BaseGold;
	public int AddGold;
	public int BaseExp;
	public int AddExp;
}
