// DNA letters; A..F (0..5) are the ordinary DNA (loops, "all", (int) <= 5), G and O the special materials. Parsed and sent by name.
public enum DNA
{
	A,
	B,
	C,
	D,
	E,
	F,
	G,
	O,
	DNA_1 = A,
}
