// Stand-in for the game's server: the requests of battle, PvP, monsters, DNA research, gacha, shop and equipment.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServerStub
{
	static partial class Api
	{
		// ---------------------------------------------------------------- stages

		// What a stage of this energy gives: 5 exp and 10 monster exp a point of energy, the gold its table names or 40 a point.
		static JsonObject StageGives(int energy, int gold)
		{
			return new JsonObject { ["energy"] = energy, ["gold"] = gold > 0 ? gold : energy * 40, ["exp"] = energy * 5, ["monster_exp"] = energy * 10 };
		}

		// The daily event stages of the bundle EventStage table: a row for each day of the client's week (0-5) the stage runs (its Day, or all).
		static List<JsonNode> DailyStages()
		{
			List<JsonNode> list = new List<JsonNode>();
			List<int> ids = new List<int>(Tables.EventStages.Keys);
			ids.Sort();
			foreach (int id in ids)
			{
				JsonNode set = Tables.EventStages[id]["SetData"];
				int day = Tables.Int(Tables.EventStages[id], "Day", -1);
				for (int week = 0; week < 6; week++)
				{
					if (day >= 0 && day != week)
					{
						continue;
					}
					JsonObject row = StageGives(Tables.Int(set, "thunder"), Tables.Int(set, "StageGold"));
					row["stage"] = id;
					row["week"] = week;
					row["level"] = Tables.Int(set, "Level");
					row["text_name"] = Tables.Str(Tables.EventStages[id], "Name");
					row["text_difficulty"] = Tables.Str(set, "Difficult");
					list.Add(row);
				}
			}
			return list;
		}

		static JsonNode EventStages(Request r, Match m)
		{
			return new JsonObject { ["daily_stages"] = new JsonArray(DailyStages().ToArray()) };
		}

		// Keeps the decks the client sends with a start: deck={"deck":[{index, monsters:[{ref_id, slot}]}]}.
		static void KeepDeck(Request r, User u)
		{
			if (r.Field("deck").Length > 0)
			{
				u.deck = JsonNode.Parse(r.Field("deck"))["deck"].ToJsonString();
			}
			u.selectedDeck = r.Int("selected_deck", u.selectedDeck);
			if (u.costumes.Contains(r.Field("selected_costume")))
			{
				u.costume = r.Field("selected_costume");
			}
		}

		static JsonArray MonstersAfter(User u, List<int> deck, int exp)
		{
			JsonArray list = new JsonArray();
			foreach (int id in deck)
			{
				Monster now = u.Monster(id);
				Monster after = new Monster { type = now.type, hero = now.hero, level = now.level, exp = now.exp };
				Rules.AddMonsterExp(after, exp);
				list.Add(new JsonObject { ["id"] = id, ["oldLevel"] = now.level, ["oldExp"] = now.exp, ["level"] = after.level, ["exp"] = after.exp });
			}
			return list;
		}

		// Starting a stage takes its energy and works out what a win and a loss will give (stageReward).
		static JsonNode StageStart(Request r, Match m)
		{
			User u = Me(r);
			int path = int.Parse(m.Groups[1].Value);
			string type = r.Field("gametype");
			int played = type == "stageExpect" || type == "stageEvent" ? path + 1 : path;
			JsonNode stage, gives;
			if (type == "eventStage")
			{
				gives = DailyStages().Find(row => Tables.Int(row, "stage") == played);
				if (gives == null || u.level < Tables.Int(gives, "level"))
				{
					throw new Refused("event stage not open");
				}
				stage = Tables.EventStages[played];
			}
			else
			{
				if (played > u.stage + 1 || !Tables.Stages.TryGetValue(played, out stage))
				{
					throw new Refused("stage not open");
				}
				gives = StageGives(Tables.Int(stage["SetData"], "Thunder"), 0);
			}
			int energy = Tables.Int(gives, "energy"), exp = Tables.Int(gives, "exp"), gold = Tables.Int(gives, "gold"), monsterExp = Tables.Int(gives, "monster_exp");
			Rules.Regen(u);
			if (u.energy < energy)
			{
				throw new Refused("not enough energy");
			}
			u.energy -= energy;
			KeepDeck(r, u);
			Pending p = new Pending { stage = path, played = played, gametype = type, exp = exp, gold = gold, monsterExp = monsterExp, failMonsterExp = monsterExp / 3 };
			p.deck = Rules.DeckSlots(u, u.selectedDeck).ConvertAll(slot => Tables.Int(slot, "ref_id"));
			p.helper = r.Int("helper_id");
			if (p.helper > 0 && !u.usedHelpers.Contains(p.helper))
			{
				u.usedHelpers.Add(p.helper);
				u.Count("acvUseHelper");
				u.Count("acvDailyHelper");
			}
			JsonArray waveMonsters = new JsonArray(), waveDna = new JsonArray();
			JsonNode bonus = stage["bonusdna"];
			if (bonus != null && Rules.Dice.Next(100) < 50)
			{
				Dna dna = Rules.DnaFrom(new JsonObject { ["type"] = Tables.Str(bonus, "DNA"), ["element"] = Tables.Str(bonus, "ELEMENT"), ["grade"] = Tables.Int(bonus, "Grade") - 1 + Rules.StarOne, ["skills"] = bonus["skills"]?.DeepClone() });
				p.waveDna.Add(dna);
				waveDna.Add(Rules.Json(dna));
			}
			JsonArray view = stage["view"]?["monsters"] as JsonArray;
			if (view != null && view.Count > 0 && Rules.Dice.Next(100) < 20)
			{
				JsonNode row = view[Rules.Dice.Next(view.Count)];
				Monster monster = Rules.NewMonster(Tables.Str(row, "DNA"), Tables.Str(row, "ELEMENT"), Math.Max(1, Tables.Int(row, "LV")), false);
				p.waveMonsters.Add(monster);
				waveMonsters.Add(new JsonObject { ["type"] = monster.type, ["element"] = monster.element, ["level"] = monster.level });
			}
			u.pending = p;
			u.Count("acvDailyPlayGame");
			int level, after;
			Rules.LevelAfter(u, exp, out level, out after);
			JsonObject reward = new JsonObject
			{
				["addExp"] = exp, ["addMonsterExp"] = monsterExp, ["failMonsterExp"] = p.failMonsterExp,
				["waveRewards"] = new JsonObject { ["gold"] = gold, ["listMonster"] = waveMonsters, ["listDna"] = waveDna },
				["oldExp"] = u.exp, ["oldLevel"] = u.level, ["exp"] = after, ["level"] = level,
				["updatedMonsters"] = MonstersAfter(u, p.deck, monsterExp), ["updatedFailMonsters"] = MonstersAfter(u, p.deck, p.failMonsterExp)
			};
			return Answer(r, new JsonObject { ["stageReward"] = reward });
		}

		// The highest level of each kind of monster, for the achievements (A human, B dragon, C animal, D giant, heroes).
		static void LevelAchievements(User u)
		{
			foreach (Monster monster in u.monsters)
			{
				string key = monster.hero ? "acvHeroLv" : monster.type[0] == 'A' ? "acvHumanLv" : monster.type[0] == 'B' ? "acvDragonLv" : monster.type[0] == 'C' ? "acvAnimalLv" : monster.type[0] == 'D' ? "acvGiantLv" : null;
				if (key != null)
				{
					Highest(u, key, monster.level);
				}
			}
		}

		// An achievement value that keeps the highest it has reached.
		static void Highest(User u, string key, int value)
		{
			int old;
			if (!u.acv.TryGetValue(key, out old) || old < value)
			{
				u.acv[key] = value;
			}
		}

		// Clearing (or failing) a started stage gives what its start worked out.
		static JsonNode StageClear(Request r, Match m)
		{
			User u = Me(r);
			Pending p = u.pending;
			if (p == null || p.gametype == "pvp" || p.stage != int.Parse(m.Groups[1].Value))
			{
				throw new Refused("stage not started");
			}
			string result = m.Groups[2].Value == "fail" ? "stageLose" : r.Field("gametype");
			bool win = result == "stageWin" || result == "eventWin";
			foreach (int id in p.deck)
			{
				Monster monster = u.Monster(id);
				if (monster != null)
				{
					Rules.AddMonsterExp(monster, win ? p.monsterExp : p.failMonsterExp);
				}
			}
			if (win)
			{
				Rules.AddExp(u, p.exp);
				Rules.Give(u, "gold", p.gold);
				foreach (Dna dna in p.waveDna)
				{
					if (u.dnas.Count < Rules.Capacity(u.dnaInventory))
					{
						r.NewDna.Add(Rules.AddDna(u, dna).id);
					}
				}
				foreach (Monster monster in p.waveMonsters)
				{
					if (u.monsters.Count < Rules.Capacity(u.monsterInventory))
					{
						r.NewMonsters.Add(Rules.AddMonster(u, monster).id);
					}
				}
				if (p.gametype == "eventStage")
				{
					if (!u.eventCleared.Contains(p.played))
					{
						u.eventCleared.Add(p.played);
					}
					u.Count("acvEventWin");
				}
				else if (p.played == u.stage + 1)
				{
					u.stage = p.played;
				}
				u.Count("acvGameWin");
			}
			if (r.Field("achievementKill").Length > 0)
			{
				JsonNode kills = JsonNode.Parse(r.Field("achievementKill"));
				Highest(u, "acvHumanKill", Tables.Int(kills, "a"));
				Highest(u, "acvDragonKill", Tables.Int(kills, "b"));
				Highest(u, "acvAnimalKill", Tables.Int(kills, "c"));
				Highest(u, "acvGiantKill", Tables.Int(kills, "d"));
			}
			User helper = Store.ById(p.helper);
			if (helper != null)
			{
				int hearts = Tables.Setting("helper_heart", 5);
				Rules.Give(u, "heart", hearts);
				Rules.Give(helper, "heart", hearts);
			}
			MaybeBefriend(u, r.Int("friendId"));
			LevelAchievements(u);
			u.pending = null;
			return Answer(r, new JsonObject { ["newmonster"] = Ids(r.NewMonsters), ["newdna"] = Ids(r.NewDna) });
		}

		// The helper (or PvP opponent) the player chose to keep becomes a friend when there is room.
		static void MaybeBefriend(User u, int id)
		{
			if (id > 0 && !u.friends.Contains(id) && id != u.id && Store.ById(id) != null && u.friends.Count < Tables.Int(Tables.Level(u.level), "friends"))
			{
				Befriend(u, id);
			}
		}

		// ---------------------------------------------------------------- PvP

		static JsonObject TitleParts(User enemy, JsonObject o)
		{
			o["id"] = enemy.id;
			o["nickname"] = enemy.nickname;
			o["level"] = enemy.level;
			return o;
		}

		// Refreshing the opponents costs pvp_enemy_list_gold: three users nearest the player's score.
		static JsonNode PvpList(Request r, Match m)
		{
			User u = Me(r);
			Rules.Pay(u, "gold", Tables.Setting("pvp_enemy_list_gold"));
			List<User> others = Store.State.users.FindAll(x => x != u && x.monsters.Count > 0);
			others.Sort((a, b) => Math.Abs(a.pvpScore - u.pvpScore).CompareTo(Math.Abs(b.pvpScore - u.pvpScore)));
			JsonArray enemies = new JsonArray();
			foreach (User enemy in others.GetRange(0, Math.Min(3, others.Count)))
			{
				int difficulty = enemy.pvpScore < u.pvpScore - 50 ? 0 : enemy.pvpScore > u.pvpScore + 50 ? 2 : 1;
				enemies.Add(TitleParts(enemy, new JsonObject
				{
					["pvp_score"] = enemy.pvpScore, ["pvp_win"] = enemy.pvpWin, ["pvp_lose"] = enemy.pvpLose,
					["pvp_straight"] = enemy.pvpStreak, ["difficulty"] = difficulty, ["title_hero"] = Rules.TitleHero(enemy)
				}));
			}
			return Answer(r, new JsonObject { ["enemies"] = enemies });
		}

		static int WinPoints(User u, User enemy)
		{
			return Math.Clamp(20 + (enemy.pvpScore - u.pvpScore) / 20, 5, 40);
		}

		// Starting a match takes one rage and sends the opponent's equipment and deck.
		static JsonNode PvpStart(Request r, Match m)
		{
			User u = Me(r);
			User enemy = Store.ById(int.Parse(m.Groups[1].Value));
			if (enemy == null || enemy == u)
			{
				throw new Refused("no such user");
			}
			Rules.Regen(u);
			if (u.rage < 1)
			{
				throw new Refused("no rage left");
			}
			u.rage--;
			KeepDeck(r, u);
			int gold = Tables.Setting("pvp_win_gold", 100) * (r.Int("selected_Dif") + 1);
			u.pending = new Pending { gametype = "pvp", enemy = enemy.id, gold = gold, pvpWin = WinPoints(u, enemy), pvpLose = Math.Clamp(WinPoints(enemy, u) / 2, 1, 20) };
			JsonArray deck = new JsonArray();
			foreach (JsonNode slot in Rules.DeckSlots(enemy, enemy.selectedDeck))
			{
				deck.Add(new JsonObject { ["slot"] = Tables.Int(slot, "slot"), ["monster"] = Rules.Json(enemy.Monster(Tables.Int(slot, "ref_id"))) });
			}
			JsonObject reward = new JsonObject { ["nextWinPvpScore"] = u.pending.pvpWin, ["pvpreward"] = new JsonObject { ["gold"] = gold } };
			JsonObject enemyJson = TitleParts(enemy, new JsonObject { ["generator"] = enemy.generator, ["mana_generator"] = enemy.manaGenerator, ["machine"] = Rules.Machines(enemy), ["pvpDeck"] = deck });
			u.Count("acvPvpPlayGame");
			return Answer(r, new JsonObject { ["stageReward"] = reward, ["enemy"] = enemyJson });
		}

		static JsonNode PvpClear(Request r, Match m)
		{
			User u = Me(r);
			Pending p = u.pending;
			if (p == null || p.gametype != "pvp")
			{
				throw new Refused("match not started");
			}
			User enemy = Store.ById(p.enemy);
			if (r.Field("gametype") == "pvpWin")
			{
				u.pvpScore += p.pvpWin;
				u.pvpWin++;
				u.pvpStreak++;
				Rules.Give(u, "gold", p.gold);
				u.Count("acvPvpWin");
				Highest(u, "acvPvpWinStreak", u.pvpStreak);
				if (enemy != null)
				{
					enemy.pvpScore = Math.Max(0, enemy.pvpScore - p.pvpLose);
				}
			}
			else
			{
				u.pvpScore = Math.Max(0, u.pvpScore - p.pvpLose);
				u.pvpLose++;
				u.pvpStreak = 0;
				if (enemy != null)
				{
					enemy.pvpScore += p.pvpWin / 2;
				}
			}
			MaybeBefriend(u, r.Int("friendId"));
			u.pending = null;
			return Answer(r);
		}

		// ---------------------------------------------------------------- monsters and DNA

		// The user's monsters or DNA of the ids a request names (find: the user's Monster or Dna); each id once and owned.
		static List<T> Owned<T>(List<int> ids, Func<int, T> find) where T : class
		{
			List<T> list = new List<T>();
			foreach (int id in ids)
			{
				T item = find(id);
				if (item == null || list.Contains(item))
				{
					throw new Refused("not owned: " + id);
				}
				list.Add(item);
			}
			return list;
		}

		// Upgrading: (level + 1) x 100 gold a material; the materials' exp (x1.5 of the same element, x1.5 when lucky:
		// the client's lucky 2, its 1 being x2).
		static JsonNode MonsterUpgrade(Request r, Match m)
		{
			User u = Me(r);
			Monster target = u.Monster(r.Int("id", -1));
			List<Monster> materials = Owned(r.Ids("material"), u.Monster);
			if (target == null || materials.Contains(target) || materials.Count == 0 || materials.Count > 8)
			{
				throw new Refused("no such upgrade");
			}
			if (target.level >= Rules.MaxLevel(target))
			{
				throw new Refused("monster at its highest level");
			}
			int gold = materials.Count * (target.level + 1) * 100;
			Rules.Pay(u, "gold", gold);
			double exp = 0;
			foreach (Monster material in materials)
			{
				exp += Rules.MaterialExp(material) * (material.element[0] == target.element[0] ? 1.5 : 1.0);
				u.monsters.Remove(material);
			}
			int lucky = Rules.Dice.Next(100) < 10 ? 2 : 0;
			int add = (int)(exp * (lucky == 2 ? 1.5 : 1.0));
			JsonObject o = new JsonObject { ["old_level"] = target.level, ["old_exp"] = target.exp, ["add_monster_exp"] = add, ["lucky"] = lucky };
			Rules.AddMonsterExp(target, add);
			LevelAchievements(u);
			return Answer(r, o);
		}

		static JsonNode MonsterSell(Request r, Match m)
		{
			User u = Me(r);
			List<Monster> sold = Owned(r.Ids("monster"), u.Monster);
			if (sold.Count == 0 || sold.Count >= u.monsters.Count)
			{
				throw new Refused("nothing to sell or the last monsters");
			}
			int gold = 0;
			foreach (Monster monster in sold)
			{
				gold += Rules.SellGold(monster);
				u.monsters.Remove(monster);
			}
			Rules.Give(u, "gold", gold);
			return Answer(r);
		}

		static JsonNode DnaSell(Request r, Match m)
		{
			User u = Me(r);
			List<Dna> sold = Owned(r.Ids("dna"), u.Dna);
			if (sold.Count == 0)
			{
				throw new Refused("nothing to sell");
			}
			int gold = 0;
			foreach (Dna dna in sold)
			{
				gold += Rules.DnaSellGold(dna);
				u.dnas.Remove(dna);
			}
			Rules.Give(u, "gold", gold);
			return Answer(r);
		}

		// ---------------------------------------------------------------- research

		// The monster a research makes: the DNA's types and elements in order, their skills; a hero when asked and the tables have one.
		static JsonObject Researched(Request r, User u, List<Dna> dnas, bool hero)
		{
			Rules.RoomForMonsters(u, 1);
			string type = string.Empty, element = string.Empty;
			List<Skill> skills = new List<Skill>();
			foreach (Dna dna in dnas)
			{
				type += dna.type;
				element += dna.element;
				skills.AddRange(dna.skills);
			}
			hero = hero && Tables.HeroRow(type) != null;
			Monster monster = Rules.AddMonster(u, Rules.NewMonster(type, element, 1, hero));
			if (!hero)
			{
				monster.skills = skills;
			}
			u.Count((hero ? "acvResearchHero" : "acvResearchMon") + type.Length);
			r.NewMonsters.Add(monster.id);
			return new JsonObject { ["add_monster"] = new JsonArray(Rules.Json(monster)), ["newmonster"] = Ids(r.NewMonsters) };
		}

		static JsonNode ResearchStart(Request r, Match m)
		{
			User u = Me(r);
			int slot = r.Int("slot");
			List<Dna> dnas = Owned(r.Ids("dna"), u.Dna);
			if (dnas.Count == 0 || dnas.Count > 4 || u.research.Exists(x => x.slot == slot))
			{
				throw new Refused("research slot busy or no DNA");
			}
			Rules.Pay(u, "gold", Tables.Constant("RESEARCH_GOLD", dnas.Count - 1));
			int seconds = Tables.Constant("RESEARCH_DURATION", dnas.Count - 1);
			Research research = new Research { researchId = "r" + Store.NewItemId(), slot = slot, dna = dnas, complete = Rules.Now.AddSeconds(seconds) };
			dnas.ForEach(d => u.dnas.Remove(d));
			u.research.Add(research);
			return Answer(r);
		}

		// Ending a research; before its time it costs researchHurryMinToCash cash a minute left (begun), a two-DNA one RESEARCH_2STAR_FIXCASH
		// (the client's ResearchInfo.GetResearchRemainCash).
		static JsonNode ResearchComplete(Request r, Match m)
		{
			User u = Me(r);
			Research research = u.research.Find(x => x.researchId == m.Groups[1].Value);
			if (research == null)
			{
				throw new Refused("no such research");
			}
			double minutes = (research.complete - Rules.Now).TotalMinutes;
			if (minutes > 0)
			{
				double rate = (double)Tables.Data("settings")["researchHurryMinToCash"];
				int cash = research.dna.Count == 2 ? Tables.Constant("RESEARCH_2STAR_FIXCASH") : (int)Math.Ceiling(Math.Ceiling(minutes) * rate);
				Rules.Pay(u, "cash", cash);
			}
			JsonObject o = Researched(r, u, research.dna, r.Int("hero") == 1);
			u.research.Remove(research);
			if (research.joined.Count > 0)
			{
				research.complete = Rules.Now;
				u.done.Add(research);
			}
			return Answer(r, o);
		}

		static JsonNode ResearchInstant(Request r, Match m)
		{
			User u = Me(r);
			List<Dna> dnas = Owned(r.Ids("dna"), u.Dna);
			if (dnas.Count == 0 || dnas.Count > 4)
			{
				throw new Refused("no DNA");
			}
			Rules.Pay(u, "cash", Tables.Constant("RESEARCH_CASH", dnas.Count - 1));
			JsonObject o = Researched(r, u, dnas, r.Int("hero") == 1);
			dnas.ForEach(d => u.dnas.Remove(d));
			return Answer(r, o);
		}

		// ---------------------------------------------------------------- gacha and shop

		// A pull: a free ticket or the settings' price; the higher grade 20 % of the time (an event's <KIND>GACHA_PER value when one runs).
		static JsonNode Gacha(Request r, Match m)
		{
			User u = Me(r);
			string kind = m.Groups[1].Value;
			int count = Math.Max(1, r.Int("count", 1));
			bool many = count > 1;
			int higher = 20;
			foreach (JsonNode e in Tables.List("events"))
			{
				if (Tables.Str(e, "event_id") == kind.ToUpper() + "GACHA_PER")
				{
					higher = Tables.Int(e, "event_value");
				}
			}
			JsonArray addDna = new JsonArray(), addMonster = new JsonArray();
			if (kind == "heart")
			{
				Rules.RoomForDna(u, count);
				Rules.Pay(u, "heart", Tables.Setting(many ? "gacha_heart5" : "gacha_heart1"));
				u.Count("acvUseHeartGacha", count);
			}
			else if (kind.StartsWith("dna"))
			{
				Rules.RoomForDna(u, count);
				PayPull(u, kind, many);
				u.Count(kind == "dna23" ? "acvUseDnaGacha23" : "acvUseDnaGacha34", count);
			}
			else
			{
				Rules.RoomForMonsters(u, count);
				PayPull(u, kind, many);
				if (kind == "monster34")
				{
					u.Count("acvUseMonsterGacha34", count);
				}
			}
			for (int i = 0; i < count; i++)
			{
				bool high = Rules.Dice.Next(100) < higher;
				if (kind.StartsWith("dna") || (kind == "heart" && !high))
				{
					int stars = kind == "heart" ? 1 + Rules.Dice.Next(2) : (kind == "dna23" ? 2 : 3) + (high ? 1 : 0);
					Dna dna = Rules.AddDna(u, Rules.RandomDna(stars));
					addDna.Add(Rules.Json(dna));
					r.NewDna.Add(dna.id);
				}
				else
				{
					int letters = kind == "heart" ? 1 : (kind == "monster23" ? 2 : 3) + (high ? 1 : 0);
					Monster monster = Rules.AddMonster(u, kind == "heart" ? Rules.RandomMonster(letters) : Rules.RandomHero(letters));
					addMonster.Add(Rules.Json(monster));
					r.NewMonsters.Add(monster.id);
				}
			}
			return Answer(r, new JsonObject { ["add_dna"] = addDna, ["add_monster"] = addMonster, ["newdna"] = Ids(r.NewDna), ["newmonster"] = Ids(r.NewMonsters) });
		}

		// One DNA or monster pull takes a free ticket of its kind where the user has one; else (and five pulls always) the settings' price in cash.
		static void PayPull(User u, string kind, bool many)
		{
			if (!many && kind == "dna23" && u.freeDna23 > 0)
			{
				u.freeDna23--;
			}
			else if (!many && kind == "dna34" && u.freeDna34 > 0)
			{
				u.freeDna34--;
			}
			else if (!many && kind == "monster23" && u.freeMonster23 > 0)
			{
				u.freeMonster23--;
			}
			else if (!many && kind == "monster34" && u.freeMonster34 > 0)
			{
				u.freeMonster34--;
			}
			else
			{
				Rules.Pay(u, "cash", Tables.Setting("gacha_" + kind + "_cash" + (many ? 5 : 1)));
			}
		}

		// The shop item of a product: one bought in the game with diamonds (gold, energy, rage) when exchanged, else one of the store.
		static JsonNode ShopRow(string productId, bool exchanged)
		{
			foreach (JsonNode row in Tables.List("shop_items"))
			{
				string type = Tables.Str(row, "type").ToLower();
				if (Tables.Str(row, "product_id") == productId && exchanged == (type == "gold" || type == "energy" || type == "rage"))
				{
					return row;
				}
			}
			return null;
		}

		// Diamonds for gold, energy or rage: the shop item's price in cash, its value (and bonus) in the resource.
		static JsonNode Exchange(Request r, Match m)
		{
			User u = Me(r);
			JsonNode row = ShopRow(m.Groups[1].Value, true);
			if (row == null)
			{
				throw new Refused("no such exchange");
			}
			Rules.Pay(u, "cash", Tables.Int(row, "price"));
			Rules.Give(u, Tables.Str(row, "type").ToLower(), Tables.Int(row, "value") + Tables.Int(row, "bonus"));
			return Answer(r);
		}

		// A store purchase: the product its receipt names (the billing stand-in's {"productId", "transactionId"}, sent on every platform)
		// gives its diamonds (or an event package's items), once per transaction.
		static JsonNode Iap(Request r, Match m)
		{
			User u = Me(r);
			JsonNode receipt;
			try
			{
				receipt = JsonNode.Parse(r.Field("receipt"));
			}
			catch (System.Text.Json.JsonException)
			{
				throw new Refused("no receipt");
			}
			JsonNode row = ShopRow(Tables.Str(receipt, "productId"), false);
			string transaction = Tables.Str(receipt, "transactionId");
			if (row == null)
			{
				throw new Refused("no such product");
			}
			if (u.transactions.Contains(transaction))
			{
				throw new Refused("purchase already counted");
			}
			u.transactions.Add(transaction);
			JsonNode items = row["item"];
			if (items == null)
			{
				Rules.Give(u, "cash", Tables.Int(row, "value") + Tables.Int(row, "bonus"));
			}
			else
			{
				foreach (KeyValuePair<string, JsonNode> item in items.AsObject())
				{
					if (item.Key == "costume")
					{
						u.costumes.Add(item.Value.ToString());
					}
					else
					{
						Rules.Give(u, item.Key, (int)item.Value);
					}
				}
			}
			return Answer(r);
		}

		// The hero package of the game's table Tables/ViewPurchasePopup offered at the stage reached (each bought once).
		static JsonNode ShopHero(Request r, Match m)
		{
			User u = Me(r);
			JsonNode offer = null;
			foreach (JsonNode row in (Tables.Resource("ViewPurchasePopup") as JsonArray) ?? new JsonArray())
			{
				if (Tables.Int(row, "viewstage") <= u.stage + 1 && !u.heroPackages.Contains(Tables.Int(row, "id")) && (offer == null || Tables.Int(row, "viewstage") > Tables.Int(offer, "viewstage")))
				{
					offer = row;
				}
			}
			if (offer == null)
			{
				throw new Refused("no hero offer");
			}
			JsonArray heroes = (offer["heros"] as JsonArray) ?? new JsonArray();
			Rules.RoomForMonsters(u, heroes.Count);
			Rules.Pay(u, "cash", Tables.Int(offer, "diamond"));
			foreach (JsonNode hero in heroes)
			{
				r.NewMonsters.Add(Rules.AddMonster(u, Rules.NewMonster(Tables.Str(hero, "type"), Tables.Str(hero, "Element"), Tables.Int(hero, "Lv", 1), true)).id);
			}
			Rules.Give(u, "gold", Tables.Int(offer, "gold"));
			Rules.Give(u, "free_dna23", Tables.Int(offer, "dna23gacha"));
			u.heroPackages.Add(Tables.Int(offer, "id"));
			return Answer(r, new JsonObject { ["newmonster"] = Ids(r.NewMonsters) });
		}

		// ---------------------------------------------------------------- equipment

		static JsonNode Inventory(Request r, Match m)
		{
			User u = Me(r);
			bool dna = m.Groups[1].Value == "dna";
			JsonArray costs = Tables.List("inventory_costs");
			int bought = dna ? u.dnaInventory : u.monsterInventory;
			if (bought >= costs.Count)
			{
				throw new Refused("inventory at its largest");
			}
			Rules.Pay(u, "cash", (int)costs[bought]);
			if (dna)
			{
				u.dnaInventory++;
			}
			else
			{
				u.monsterInventory++;
			}
			return Answer(r);
		}

		static JsonNode Costume(Request r, Match m)
		{
			User u = Me(r);
			string id = r.Field("id");
			JsonNode row = Tables.Row(Tables.List("assist"), "index", id);
			if (row == null || u.costumes.Contains(id))
			{
				throw new Refused("no such costume or already owned");
			}
			Rules.Pay(u, "cash", Tables.Int(row, "price"));
			u.costumes.Add(id);
			return Answer(r);
		}

		// A price of an equipment row in the currency the request names: its gold from its user level up, or its cash.
		static void PayGoldOrCash(Request r, User u, JsonNode row)
		{
			if (r.Field("currency") == "gold")
			{
				if (u.level < Tables.Int(row, "user_level"))
				{
					throw new Refused("level too low");
				}
				Rules.Pay(u, "gold", Tables.Int(row, "gold"));
			}
			else
			{
				Rules.Pay(u, "cash", Tables.Int(row, "cash"));
			}
		}

		// Buying a machine (data/machines.json): gold from its user level up, or cash.
		static JsonNode BuyMachine(Request r, Match m)
		{
			User u = Me(r);
			int index = int.Parse(m.Groups[1].Value);
			JsonNode row = Tables.Row("machines", "index", index);
			if (row == null || u.machines.ContainsKey(index))
			{
				throw new Refused("no such machine or already owned");
			}
			PayGoldOrCash(r, u, row);
			u.machines[index] = 0;
			return Answer(r, new JsonObject { ["newmachine"] = index });
		}

		// Upgrading from level L to L + 1, as the client reads its tables (machine_costs, generators, mana_generators):
		// the row of level L + 1 must exist, and the costs are those of the row before it.
		static JsonNode Upgrade(Request r, string what, int index)
		{
			User u = Me(r);
			JsonArray table = Tables.List(what == "machine" ? "machine_costs" : what == "generator" ? "generators" : "mana_generators");
			int level = what == "generator" ? u.generator : what == "mana" ? u.manaGenerator : u.machines.ContainsKey(index) ? u.machines[index] : -1;
			int next = -1;
			for (int i = 0; i < table.Count; i++)
			{
				if (Tables.Int(table[i], "level") == level + 1)
				{
					next = i;
				}
			}
			if (level < 0 || next < 0)
			{
				throw new Refused("not owned or at its highest level");
			}
			JsonNode row = next > 0 ? table[next - 1] : null;
			PayGoldOrCash(r, u, row);
			if (what == "generator")
			{
				u.generator++;
			}
			else if (what == "mana")
			{
				u.manaGenerator++;
			}
			else
			{
				u.machines[index] = level + 1;
				Highest(u, "acvProductLv", level + 1);
			}
			return Answer(r);
		}
	}
}
