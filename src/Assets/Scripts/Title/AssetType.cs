// Kinds of asset bundle.
public enum AssetType
{
	/// <summary>
	/// File is 0, the kind given to a bundle whose type is never set.
	/// </summary>
	File,
	BackGround,
}
