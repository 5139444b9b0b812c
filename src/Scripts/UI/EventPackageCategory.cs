// Event package icons, parsed by name.
public enum EventPackageCategory
{
	start,
	month30,
	monster,
	costume,
	throw_,
}
