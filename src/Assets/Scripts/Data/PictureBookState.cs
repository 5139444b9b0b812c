// Picture book state of a monster; Lock and None are other names of Gray (not known yet).
public enum PictureBookState
{
	Gray,
	OnColor,
	OnResearch,
	Lock = Gray,
	None = Gray,
}
