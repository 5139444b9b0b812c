// Elements: F first; F..W and F..C are looped over, F..LIGHT means "all". Parsed and sent by name.
public enum ELEMENT
{
	F,
	N,
	T,
	W,
	C,
	LIGHT,
	FIRE = F,
}
