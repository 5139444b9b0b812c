// Battle state of a monster.
public enum MONSTERSTATE
{
	IDLE,
	MOVE,
	ATTACK,
	SKILL,
	STUN,
	CONFUSION,
	DEAD,
	DEFAULT,
	STATEINVLID,
}
