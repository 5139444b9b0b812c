// One wave of a stage: its monsters, heroes and enemies (ParsingStage).
using System.Collections.Generic;

public class WaveData
{
	public int Wave;
	/// <summary>
	/// All three lists start empty, never null, so a wave with no entries stays iterable.
	/// </summary>
	public List<WaveMonsterData> AllMonsters = new List<WaveMonsterData>();
	public List<WaveMonsterData> AllHeros = new List<WaveMonsterData>();
	public List<WaveMonsterData> AllEnemy = new List<WaveMonsterData>();
}
