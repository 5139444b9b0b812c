// Side of a monster in battle: User or ENEMY; the other names are older names of the user side.
public enum BATTLEIDENTY
{
	User,
	ENEMY,
	USER = User,
	Our = User,
	A = User,
	FRIEND = User,
	NORMAL = User,
}
