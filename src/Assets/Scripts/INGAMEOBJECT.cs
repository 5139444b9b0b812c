// In-game machines: Product0..5 are the deck slots (cast from the slot number).
public enum INGAMEOBJECT
{
	Product0,
	Product1,
	Product2,
	Product3,
	Product4,
	Product5,
	Generator,
	MpGenarator,
}
