// An asset bundle listed by the launcher file (TitleManagerScript).
public class AssetBundleData
{
	/// <summary>
	/// String fields start empty, never null, before the launcher file fills them.
	/// </summary>
	public string strIndex = string.Empty;
	public string strAddress = string.Empty;
	public int iVer;
	public AssetType eType;
	public double Crc;
}
