// Assistant costumes: A..F = 0..5 (list index), NON for none. Parsed by name.
public enum AssistType
{
	A,
	B,
	C,
	D,
	E,
	F,
	NON,
}
