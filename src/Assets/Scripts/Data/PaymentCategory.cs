// Shop product kinds, parsed by name; Cash, DP and Dol are other names of CASH (diamonds bought with money).
public enum PaymentCategory
{
	CASH,
	GOLD,
	ENERGY,
	rage,
	Free,
	event1,
	Cash = CASH,
	DP = CASH,
	Dol = CASH,
}
