// Stand-in for the game's server: the users' state, kept in memory and, when a state file is given, in that file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServerStub
{
	class Skill
	{
		public string name;
		public int grade, power;
	}

	class Dna
	{
		public int id, grade;
		public string type, element;
		public List<Skill> skills = new List<Skill>();
	}

	class Monster
	{
		public int id, level, exp;
		public string type, element;
		public bool hero;
		public List<Skill> skills = new List<Skill>();
	}

	class Gift
	{
		public int id, count;
		public string message, item;
		public DateTime expire;
		public Monster monster;
	}

	class Research
	{
		public string researchId;
		public int slot;
		public DateTime complete;
		public List<Dna> dna = new List<Dna>();
		public List<int> joined = new List<int>();
	}

	class Joined
	{
		public string researchId;
		public int owner;
	}

	// What a started stage or PvP match gives when it ends (worked out at the start, applied at the clear).
	class Pending
	{
		public int stage, played, exp, gold, monsterExp, failMonsterExp, helper, enemy, pvpWin, pvpLose;
		public string gametype;
		public List<int> deck = new List<int>();
		public List<Monster> waveMonsters = new List<Monster>();
		public List<Dna> waveDna = new List<Dna>();
	}

	class User
	{
		public int id, level, exp, gold, cash, heart, energy, rage, stage;
		public string token, gid, nickname, language, costume = "A";
		public bool npc;
		public long energyRegenAt, rageRegenAt;
		public int monsterInventory, dnaInventory, generator, manaGenerator, questProgress, tipDia;
		public int freeMonster23, freeMonster34, freeDna23, freeDna34;
		public int pvpScore, pvpWin, pvpLose, pvpStreak, selectedDeck;
		public int loginEventType, loginEventDay, adCashCount, fbInvite;
		public bool fbConnect, adComplete;
		public DateTime updatedAt, lastLogin, weekEnd, adGacha, adDna, adCash;
		public string deck = "[]";
		public Dictionary<int, int> machines = new Dictionary<int, int>();
		public List<Monster> monsters = new List<Monster>();
		public List<Dna> dnas = new List<Dna>();
		public List<int> friends = new List<int>();
		public List<int> usedHelpers = new List<int>();
		public List<int> eventCleared = new List<int>();
		public List<int> achievementsDone = new List<int>();
		public List<string> costumes = new List<string> { "A" };
		public List<string> adCompleted = new List<string>();
		public List<string> transactions = new List<string>();
		public List<int> heroPackages = new List<int>();
		public Dictionary<string, int> acv = new Dictionary<string, int>();
		public List<Gift> gifts = new List<Gift>();
		public List<Research> research = new List<Research>();
		public List<Research> done = new List<Research>();
		public List<Joined> joined = new List<Joined>();
		public Pending pending;

		public Monster Monster(int id)
		{
			return monsters.Find(m => m.id == id);
		}

		public Dna Dna(int id)
		{
			return dnas.Find(d => d.id == id);
		}

		// A research of this user, running or ended and still awaited by those who joined it.
		public Research Research(string id)
		{
			return research.Find(r => r.researchId == id) ?? done.Find(r => r.researchId == id);
		}

		public void Count(string key, int add = 1)
		{
			int value;
			acv.TryGetValue(key, out value);
			acv[key] = value + add;
		}
	}

	class Store
	{
		public int nextUser = 1, nextItem = 1, nextGift = 1;
		public List<User> users = new List<User>();
		public List<string> devices = new List<string>();

		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		static string file;
		public static Store State;

		public static void Open(string stateFile)
		{
			file = stateFile;
			if (file != null && File.Exists(file))
			{
				State = JsonSerializer.Deserialize<Store>(File.ReadAllText(file), options);
				return;
			}
			State = new Store();
			Rules.MakeOthers();
			Save();
		}

		public static void Save()
		{
			if (file != null)
			{
				File.WriteAllText(file, JsonSerializer.Serialize(State, options));
			}
		}

		public static User ByToken(string token)
		{
			return string.IsNullOrEmpty(token) ? null : State.users.Find(u => u.token == token);
		}

		public static User ById(int id)
		{
			return State.users.Find(u => u.id == id);
		}

		public static int NewItemId()
		{
			return State.nextItem++;
		}
	}
}
