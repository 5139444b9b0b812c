// Daily login reward kinds: the names are the keys of the reward table, energy..MAX is looped over.
public enum DailyReward
{
	energy,
	cash,
	heart,
	free_monster23,
	free_monster34,
	free_dna23,
	free_dna34,
	MAX,
}
