// Stand-in for the game's server: the rules that change a user's state (costs, rewards, levels, regeneration) and the JSON shapes the client's parsers read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace GameServerStub
{
	static class Rules
	{
		public static readonly Random Dice = new Random();

		// Values of the client's enums that the server sends as numbers (NetworkState, DailyEventState).
		public const int StatusNone = 0, StatusCreateUser = 1, StatusNeedNickName = 2, StatusChangeMachine = 5;
		public const int StatusNickNameProhibited = 21, StatusNickNameTaken = 22, StatusNickNameInvalid = 23;
		public const int LoginNone = 0, LoginDaily = 1, LoginNew = 2, LoginComeBack = 3;

		// The "grade" number of a one-star DNA (the client's STAR_1); DNA grades are kept and sent in that scale.
		public const int StarOne = 0;

		public static int Stars(Dna d)
		{
			return d.grade - StarOne + 1;
		}

		public static DateTime Now { get { return GameServer.Clock(); } }

		public static string Time(DateTime time)
		{
			return time.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
		}

		public static long Epoch(DateTime time)
		{
			return (long)(time - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		}

		public static T Pick<T>(List<T> list)
		{
			return list[Dice.Next(list.Count)];
		}

		// ---------------------------------------------------------------- resources

		public static void Pay(User u, string currency, int amount)
		{
			if (amount <= 0)
			{
				return;
			}
			if (currency == "gold")
			{
				if (u.gold < amount)
				{
					throw new Refused("not enough gold");
				}
				u.gold -= amount;
				u.Count("acvUseGold", amount);
			}
			else if (currency == "heart")
			{
				if (u.heart < amount)
				{
					throw new Refused("not enough hearts");
				}
				u.heart -= amount;
			}
			else
			{
				if (u.cash < amount)
				{
					throw new Refused("not enough cash");
				}
				u.cash -= amount;
			}
		}

		// Adds a reward given as keys (gold, cash, pcash, heart, energy, rage, free_*) and its count.
		public static void Give(User u, string item, int count)
		{
			switch (item)
			{
				case "gold": u.gold += count; u.Count("acvGetGold", count); break;
				case "cash": case "pcash": u.cash += count; u.Count("acvGetDia", count); break;
				case "heart": u.heart += count; break;
				case "energy": u.energy += count; break;
				case "rage": u.rage += count; break;
				case "free_dna23": u.freeDna23 += count; break;
				case "free_dna34": u.freeDna34 += count; break;
				case "free_monster23": u.freeMonster23 += count; break;
				case "free_monster34": u.freeMonster34 += count; break;
			}
		}

		public static int MaxEnergy(User u)
		{
			return Tables.Int(Tables.Level(u.level), "max_energy");
		}

		// Energy and rage come back one point each regen interval, up to their maximum.
		public static void Regen(User u)
		{
			long now = Epoch(Now);
			int energyStep = Tables.Setting("energy_regen_minutes") * 60;
			int rageStep = Tables.Setting("pvp_rage_regen_minutes") * 60;
			Regen(ref u.energy, ref u.energyRegenAt, MaxEnergy(u), energyStep, now);
			Regen(ref u.rage, ref u.rageRegenAt, Tables.Setting("pvp_max_rage"), rageStep, now);
		}

		static void Regen(ref int value, ref long at, int max, int step, long now)
		{
			if (value >= max)
			{
				at = 0;
				return;
			}
			if (at == 0)
			{
				at = now + step;
			}
			while (at <= now && value < max)
			{
				value++;
				at += step;
			}
			if (value >= max)
			{
				at = 0;
			}
		}

		// The level and exp the user will have with exp more (the levels' exp to pass each, up to the last level).
		public static void LevelAfter(User u, int add, out int level, out int exp)
		{
			level = u.level;
			exp = u.exp + add;
			while (Tables.Row("levels", "level", level + 1) != null && exp >= Tables.Int(Tables.Level(level), "exp"))
			{
				exp -= Tables.Int(Tables.Level(level), "exp");
				level++;
			}
		}

		// Adds exp; each level reached gives its reward and fills the energy up to the new maximum.
		public static void AddExp(User u, int exp)
		{
			int level, rest;
			LevelAfter(u, exp, out level, out rest);
			u.exp = rest;
			while (u.level < level)
			{
				u.level++;
				JsonNode reward = Tables.Level(u.level)["reward"];
				Give(u, "gold", Tables.Int(reward, "gold"));
				Give(u, "cash", Tables.Int(reward, "cash"));
				Give(u, "heart", Tables.Int(reward, "heart"));
				if (reward["dna"] != null)
				{
					AddDna(u, DnaFrom(reward["dna"]));
				}
				u.energy = Math.Max(u.energy, MaxEnergy(u));
			}
		}

		// ---------------------------------------------------------------- monsters and DNA

		// Room for the inventory size of constants.json and 10 more for each purchase (the client's GameManager.INVENTORYSTEP).
		public static int Capacity(int bought)
		{
			return Tables.Constant("INVENTORY_INITIAL_SIZE") + bought * 10;
		}

		public static void RoomForMonsters(User u, int count)
		{
			if (u.monsters.Count + count > Capacity(u.monsterInventory))
			{
				throw new Refused("monster inventory full");
			}
		}

		public static void RoomForDna(User u, int count)
		{
			if (u.dnas.Count + count > Capacity(u.dnaInventory))
			{
				throw new Refused("dna inventory full");
			}
		}

		public static Monster NewMonster(string type, string element, int level, bool hero)
		{
			return new Monster { type = type, element = element, level = level, hero = hero };
		}

		public static Monster AddMonster(User u, Monster m)
		{
			m.id = Store.NewItemId();
			u.monsters.Add(m);
			return m;
		}

		public static Dna AddDna(User u, Dna d)
		{
			d.id = Store.NewItemId();
			u.dnas.Add(d);
			if (Stars(d) >= 3)
			{
				u.Count((d.skills.Count > 0 ? "acvGetSkillDna" : "acvGetDna") + Stars(d));
			}
			return d;
		}

		// A DNA of the given grade (its stars, STAR_1 = 1): a type and element from the tables, a skill from two stars up.
		public static Dna RandomDna(int stars)
		{
			Dna d = new Dna { type = Pick(Tables.MonsterTypes), element = Pick(Tables.Elements), grade = stars - 1 + StarOne };
			List<JsonNode> skills = new List<JsonNode>(Tables.Resource("NormalSkill") as JsonArray ?? new JsonArray());
			if (stars >= 2 && skills.Count > 0)
			{
				JsonNode skill = Pick(skills);
				d.skills.Add(new Skill { name = Tables.Str(skill, "TITLE"), grade = stars - 1, power = Tables.Int(skill, "per") });
			}
			return d;
		}

		// A monster of the given number of DNA letters, made from random DNA types and elements.
		public static Monster RandomMonster(int letters)
		{
			string type = string.Empty, element = string.Empty;
			for (int i = 0; i < letters; i++)
			{
				type += Pick(Tables.MonsterTypes);
				element += Pick(Tables.Elements);
			}
			return NewMonster(type, element, 1, false);
		}

		// A hero of the hero table with the given number of DNA letters, of one of its row's elements (once per letter, as the users' heroes have it).
		public static Monster RandomHero(int letters)
		{
			JsonNode row = Pick(Tables.Heroes.FindAll(h => Tables.Str(h, "TYPE").Length == letters));
			string type = Tables.Str(row, "TYPE");
			return NewMonster(type, new string(Pick(new List<char>(Tables.Str(row, "ELEMENT"))), type.Length), 1, true);
		}

		public static Dna DnaFrom(JsonNode row)
		{
			Dna d = new Dna { type = Tables.Str(row, "type"), element = Tables.Str(row, "element"), grade = Tables.Int(row, "grade") };
			foreach (JsonNode skill in Tables.List(row, "skills"))
			{
				d.skills.Add(new Skill { name = Tables.Str(skill, "name"), grade = Tables.Int(skill, "grade"), power = Tables.Int(skill, "power") });
			}
			return d;
		}

		// A monster of a table row: type, element, level and isHero (the key the settings' PvP rewards have for the client).
		public static Monster MonsterFrom(JsonNode row)
		{
			bool hero = row["isHero"] != null && (bool)row["isHero"];
			return NewMonster(Tables.Str(row, "type"), Tables.Str(row, "element"), Tables.Int(row, "level"), hero);
		}

		// Exp a monster needs to pass its level (the client's DataManager.GetMonsterLevelExp).
		public static int MonsterLevelExp(Monster m, int level)
		{
			return MonsterTotalExp(m, level + 1) - MonsterTotalExp(m, level);
		}

		// The client's switch on (STAR)(letters - 1): STAR_1 7, STAR_2 10 (hero 13), STAR_3 17 (22), other 27 (35).
		static int MonsterTotalExp(Monster m, int level)
		{
			int star = m.type.Length - 1;
			double factor = star == StarOne ? 7 : star == StarOne + 1 ? (m.hero ? 13 : 10) : star == StarOne + 2 ? (m.hero ? 22 : 17) : (m.hero ? 35 : 27);
			return (int)Math.Round(Math.Pow(level * 50.0 / 49.0, 2.4) * factor);
		}

		public static int MaxLevel(Monster m)
		{
			JsonNode row = MonsterRow(m.type.Length - 1, m.type.Substring(m.type.Length - 1));
			return Tables.Int(row, "max_level", 99);
		}

		public static void AddMonsterExp(Monster m, int exp)
		{
			int max = MaxLevel(m);
			m.exp += exp;
			while (m.level < max && m.exp >= MonsterLevelExp(m, m.level))
			{
				m.exp -= MonsterLevelExp(m, m.level);
				m.level++;
			}
			if (m.level >= max)
			{
				m.exp = 0;
			}
		}

		static JsonNode MonsterRow(int grade, string type)
		{
			foreach (JsonNode row in Tables.List("monsters"))
			{
				if (Tables.Int(row, "grade") == grade && Tables.Str(row, "type") == type)
				{
					return row;
				}
			}
			return null;
		}

		// Gold for selling a monster (the client's Deck.SellGold).
		public static int SellGold(Monster m)
		{
			if (m.hero)
			{
				JsonNode hero = Tables.HeroRow(m.type);
				return Tables.Int(hero, "GOLD") + m.level * Tables.Int(hero, "AddGold");
			}
			if (m.type.StartsWith("G"))
			{
				return Tables.Constant("MONSTER_TYPE_G_SELL_GOLD", m.type.Length - 1);
			}
			return ByLetter(m, "sell_base_gold", "sell_add_gold");
		}

		// Exp a monster gives when used as upgrade material.
		public static int MaterialExp(Monster m)
		{
			if (m.type.StartsWith("O"))
			{
				return Tables.Constant("MONSTER_TYPE_O_REAGENT_EXP", m.type.Length - 1);
			}
			return ByLetter(m, "upgrade_exp", "upgrade_add_exp");
		}

		// For each letter of the monster's type, its row of data/monsters.json (letter i, grade i): a base value and an added one a level.
		static int ByLetter(Monster m, string baseKey, string addKey)
		{
			int sum = 0;
			for (int i = 0; i < m.type.Length; i++)
			{
				JsonNode row = MonsterRow(i, m.type[i].ToString());
				sum += Tables.Int(row, baseKey) + m.level * Tables.Int(row, addKey);
			}
			return sum;
		}

		// Gold for selling a DNA (the client's DataManager.GetDnaGold): twice the price when it carries a skill.
		public static int DnaSellGold(Dna d)
		{
			if (d.type == "O")
			{
				return Tables.Constant("DNA_TYPE_O_SELL_GOLD");
			}
			if (d.type == "G")
			{
				return Tables.Constant("DNA_TYPE_G_SELL_GOLD");
			}
			return Tables.Constant("DNA_SELL_GOLD", Stars(d) - 1) * (d.skills.Count > 0 ? 2 : 1);
		}

		// The leader a user shows to others: "level/type/element" of the best hero (or monster).
		public static string TitleHero(User u)
		{
			Monster best = null;
			foreach (Monster m in u.monsters)
			{
				if (best == null || (m.hero && !best.hero) || (m.hero == best.hero && m.level > best.level))
				{
					best = m;
				}
			}
			return best == null ? "1/AC/FF" : best.level + "/" + best.type + "/" + best.element;
		}

		// The slots of the user's deck number index that hold a monster it has (deck: [{index, monsters: [{ref_id, slot}]}]).
		public static List<JsonNode> DeckSlots(User u, int index)
		{
			List<JsonNode> slots = new List<JsonNode>();
			foreach (JsonNode deck in JsonNode.Parse(u.deck).AsArray())
			{
				if (Tables.Int(deck, "index") == index)
				{
					foreach (JsonNode slot in deck["monsters"].AsArray())
					{
						if (u.Monster(Tables.Int(slot, "ref_id")) != null)
						{
							slots.Add(slot);
						}
					}
				}
			}
			return slots;
		}

		// ---------------------------------------------------------------- users of the tables

		// The users data/users.json "others" describes, so that friends, helpers, PvP and joint research find someone.
		public static void MakeOthers()
		{
			foreach (JsonNode row in Tables.Data("users")["others"].AsArray())
			{
				User u = AddUser(row, Tables.Str(row, "nickname"));
				u.npc = true;
				StartNpcResearch(u);
			}
		}

		// A user of the tables keeps a research going with the DNA it lists (renewed when it ends and nobody waits on it),
		// for a day: the client offers only researches with three hours or more left to join.
		public static void StartNpcResearch(User u)
		{
			u.research.RemoveAll(r => r.complete <= Now && r.joined.Count == 0);
			if (u.dnas.Count < 3 || u.research.Count > 0)
			{
				return;
			}
			Research r = new Research { researchId = "r" + Store.NewItemId(), complete = Now.AddDays(1) };
			foreach (Dna d in u.dnas)
			{
				r.dna.Add(new Dna { id = Store.NewItemId(), type = d.type, element = d.element, grade = d.grade, skills = d.skills });
			}
			u.research.Add(r);
		}

		// A new user: what data/users.json "new" lists.
		public static User NewUser(string nickname)
		{
			return AddUser(Tables.Data("users")["new"], nickname);
		}

		// A user of data/users.json: its level, resources, PvP score, machines, monsters (those with a slot make its first deck), DNA and gifts.
		static User AddUser(JsonNode row, string nickname)
		{
			User u = new User { id = Store.State.nextUser++, token = Guid.NewGuid().ToString("N"), nickname = nickname };
			u.level = Tables.Int(row, "level");
			u.gold = Tables.Int(row, "gold");
			u.cash = Tables.Int(row, "cash");
			u.heart = Tables.Int(row, "heart");
			u.pvpScore = Tables.Int(row, "pvp_score");
			u.energy = MaxEnergy(u);
			u.rage = Tables.Setting("pvp_max_rage");
			u.questProgress = Tables.Int((Tables.Resource("Quest") as JsonArray)?[0], "id", 1);
			u.updatedAt = u.lastLogin = Now;
			u.weekEnd = WeekEnd();
			foreach (JsonNode machine in Tables.List(row, "machines"))
			{
				u.machines[Tables.Int(machine, "index")] = Tables.Int(machine, "level");
			}
			JsonArray slots = new JsonArray();
			foreach (JsonNode monster in Tables.List(row, "monsters"))
			{
				Monster m = AddMonster(u, MonsterFrom(monster));
				if (monster["slot"] != null)
				{
					slots.Add(new JsonObject { ["ref_id"] = m.id, ["slot"] = Tables.Int(monster, "slot") });
				}
			}
			foreach (JsonNode dna in Tables.List(row, "dna"))
			{
				AddDna(u, DnaFrom(dna));
			}
			foreach (JsonNode gift in Tables.List(row, "gifts"))
			{
				AddGift(u, Tables.Str(gift, "message"), Tables.Str(gift, "item"), Tables.Int(gift, "count"), null);
			}
			JsonArray decks = new JsonArray();
			for (int i = 0; i < 4; i++)
			{
				decks.Add(new JsonObject { ["index"] = i, ["monsters"] = i == 0 ? slots : new JsonArray() });
			}
			u.deck = decks.ToJsonString();
			Store.State.users.Add(u);
			return u;
		}

		public static void AddGift(User u, string message, string item, int count, Monster monster)
		{
			u.gifts.Add(new Gift { id = Store.State.nextGift++, message = message, item = item, count = count, monster = monster, expire = Now.AddDays(Tables.Setting("gift_days", 7)) });
		}

		// When a PvP week has ended, the settings' pvp_ranking_rewards for the user's score go to its mailbox.
		public static void WeeklyRewards(User u)
		{
			if (u.weekEnd > Now)
			{
				return;
			}
			foreach (JsonNode row in Tables.List(Tables.Data("settings"), "pvp_ranking_rewards"))
			{
				if (u.pvpScore < Tables.Int(row, "PointMin") || u.pvpScore > Tables.Int(row, "PointMax", int.MaxValue))
				{
					continue;
				}
				for (int i = 0; i < 3; i++)
				{
					foreach (KeyValuePair<string, JsonNode> reward in (row["Reward" + i] as JsonObject) ?? new JsonObject())
					{
						bool monster = reward.Key == "monster";
						AddGift(u, "PvpWeeklyReward", monster ? null : reward.Key, monster ? 1 : (int)reward.Value, monster ? MonsterFrom(reward.Value) : null);
					}
				}
				break;
			}
			u.weekEnd = WeekEnd();
		}

		// ---------------------------------------------------------------- JSON shapes

		public static JsonArray Skills(List<Skill> skills)
		{
			JsonArray list = new JsonArray();
			foreach (Skill s in skills)
			{
				list.Add(new JsonObject { ["name"] = s.name, ["grade"] = s.grade, ["power"] = s.power });
			}
			return list;
		}

		// A DNA as the client reads it; every DNA the server gives is identified.
		public static JsonObject Json(Dna d)
		{
			return new JsonObject { ["id"] = d.id, ["type"] = d.type, ["element"] = d.element, ["grade"] = d.grade, ["identified"] = true, ["skills"] = Skills(d.skills) };
		}

		public static JsonObject Json(Monster m)
		{
			return new JsonObject { ["id"] = m.id, ["type"] = m.type, ["element"] = m.element, ["level"] = m.level, ["exp"] = m.exp, ["hero"] = m.hero, ["skills"] = Skills(m.skills) };
		}

		public static JsonArray Json(List<Dna> list)
		{
			JsonArray array = new JsonArray();
			list.ForEach(d => array.Add(Json(d)));
			return array;
		}

		// The user's machines: [{index, level}].
		public static JsonArray Machines(User u)
		{
			JsonArray list = new JsonArray();
			foreach (KeyValuePair<int, int> machine in u.machines)
			{
				list.Add(new JsonObject { ["index"] = machine.Key, ["level"] = machine.Value });
			}
			return list;
		}

		// How one user appears to another (friend lists, user lists, search, joined researchers).
		public static JsonObject Brief(User u, User viewer)
		{
			return new JsonObject
			{
				["id"] = u.id, ["nickname"] = u.nickname, ["level"] = u.level, ["pvp_score"] = u.pvpScore, ["pvp_win"] = u.pvpWin,
				["pvp_lose"] = u.pvpLose, ["updatedAt"] = Time(u.updatedAt), ["title_hero"] = TitleHero(u),
				["realfriend"] = viewer != null && viewer.friends.Contains(u.id)
			};
		}

		public static JsonObject Json(User owner, Research r)
		{
			JsonArray joined = new JsonArray();
			foreach (int id in r.joined)
			{
				User j = Store.ById(id);
				if (j != null)
				{
					joined.Add(Brief(j, null));
				}
			}
			return new JsonObject
			{
				["id"] = owner.id, ["researchId"] = r.researchId, ["slot"] = r.slot, ["nickname"] = owner.nickname, ["level"] = owner.level,
				["title_hero"] = TitleHero(owner), ["joinUser"] = joined, ["completeDate"] = Time(r.complete), ["listDna"] = Json(r.dna)
			};
		}

		public static JsonObject Json(Gift g)
		{
			JsonObject content = new JsonObject();
			if (g.monster != null)
			{
				content["monster"] = Json(g.monster);
			}
			else
			{
				content[g.item] = g.count;
			}
			return new JsonObject { ["id"] = g.id, ["message"] = g.message, ["expire"] = Time(g.expire), ["gift"] = content };
		}

		// The user's state, under the keys every answer's ParseData reads.
		public static JsonObject State(User u, JsonObject o)
		{
			Regen(u);
			o["stage"] = u.stage;
			o["level"] = u.level;
			o["exp"] = u.exp;
			o["gold"] = u.gold;
			o["diamond"] = u.cash;
			o["heart"] = u.heart;
			o["energy"] = u.energy;
			o["energy_regen_starts_at"] = u.energyRegenAt;
			o["rage"] = u.rage;
			o["rage_regen_starts_at"] = u.rageRegenAt;
			o["dna_inventory"] = u.dnaInventory;
			o["monster_inventory"] = u.monsterInventory;
			o["quest_progress"] = u.questProgress;
			o["nickname"] = u.nickname;
			o["free_monster23"] = u.freeMonster23;
			o["free_monster34"] = u.freeMonster34;
			o["free_dna23"] = u.freeDna23;
			o["free_dna34"] = u.freeDna34;
			o["pvp_streak"] = u.pvpStreak;
			o["pvp_win"] = u.pvpWin;
			o["pvp_lose"] = u.pvpLose;
			o["pvp_score"] = u.pvpScore;
			o["tipDia"] = u.tipDia;
			o["facebookConnect"] = u.fbConnect ? 1 : 0;
			o["facebookInvite"] = u.fbInvite;
			o["server_time"] = Time(Now);
			o["avail_advertise_gacha_date"] = Time(u.adGacha);
			o["avail_advertise_dna_date"] = Time(u.adDna);
			o["avail_advertise_cash_date"] = Time(u.adCash);
			o["advertise_cash_count"] = u.adCashCount;
			JsonArray list = new JsonArray();
			u.adCompleted.ForEach(a => list.Add(a));
			o["advertise_completed"] = list;
			list = new JsonArray();
			u.usedHelpers.ForEach(h => list.Add(h));
			o["useHelper"] = list;
			list = new JsonArray();
			u.costumes.ForEach(c => list.Add(c));
			o["costume"] = list;
			o["generator"] = u.generator;
			o["mana_generator"] = u.manaGenerator;
			o["machine"] = Machines(u);
			o["have_dna"] = Json(u.dnas);
			list = new JsonArray();
			u.monsters.ForEach(m => list.Add(Json(m)));
			o["have_monster"] = list;
			list = new JsonArray();
			foreach (int id in u.friends)
			{
				User f = Store.ById(id);
				if (f != null)
				{
					list.Add(Brief(f, u));
				}
			}
			o["friends"] = list;
			list = new JsonArray();
			u.research.ForEach(r => list.Add(Json(u, r)));
			o["research"] = list;
			list = new JsonArray();
			foreach (Joined j in u.joined)
			{
				User owner = Store.ById(j.owner);
				Research r = owner?.Research(j.researchId);
				if (r != null)
				{
					list.Add(Json(owner, r));
				}
			}
			o["joinResearch"] = list;
			list = new JsonArray();
			u.gifts.RemoveAll(g => g.expire < Now);
			u.gifts.ForEach(g => list.Add(Json(g)));
			o["gift"] = list;
			list = new JsonArray();
			u.achievementsDone.ForEach(a => list.Add(a));
			o["achievement_completes"] = list;
			o["pvp_reset_date"] = Time(WeekEnd());
			return o;
		}

		// The next Monday 00:00 UTC, when the PvP week ends.
		public static DateTime WeekEnd()
		{
			DateTime day = Now.Date.AddDays(1);
			while (day.DayOfWeek != DayOfWeek.Monday)
			{
				day = day.AddDays(1);
			}
			return day;
		}
	}
}
