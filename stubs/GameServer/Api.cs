// Stand-in for the game's server: the v1 requests of the client's WWW* classes, routed to handlers that answer from the user's state and the tables.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServerStub
{
	static partial class Api
	{
		static readonly List<Tuple<string, Regex, Func<Request, Match, JsonNode>>> routes = new List<Tuple<string, Regex, Func<Request, Match, JsonNode>>>();

		static void On(string method, string pattern, Func<Request, Match, JsonNode> handler)
		{
			routes.Add(Tuple.Create(method, new Regex("^" + pattern + "$"), handler));
		}

		static Api()
		{
			On("POST", "user/collect", Collect);
			On("POST", "user/login", Login);
			On("GET", "user/leave", Leave);
			On("GET", "settings", Settings);
			On("GET", "events", (r, m) => Tables.List("events"));
			On("GET", "notice", Notice);
			On("GET", "social/users", Users);
			On("GET", "search/nickname/(.+)", Search);
			On("POST", "social/friends/(\\d+)", AddFriend);
			On("POST", "social/friends/(\\d+)/remove", RemoveFriend);
			On("GET", "social/researches", FriendResearches);
			On("POST", "social/joinresearches", JoinResearch);
			On("POST", "social/researches/complete", JoinComplete);
			On("POST", "gifts", (r, m) => TakeGifts(r, null));
			On("POST", "gifts/(\\d+)", (r, m) => TakeGifts(r, int.Parse(m.Groups[1].Value)));
			On("POST", "achievements/(\\d+)/complete", Achievement);
			On("POST", "quests/(\\d+)/complete", Quest);
			On("POST", "tip/bonus", Tip);
			On("POST", "advertise/(cash|dna|gacha)", Advertise);
			On("POST", "facebook/bonus", Facebook);
			On("GET", "game/eventstage", EventStages);
			On("POST", "game/stages/(\\d+)/start", StageStart);
			On("POST", "game/stages/(\\d+)/(clear|fail)", StageClear);
			On("POST", "game/stages/(\\d+)/continue", (r, m) => InBattle(r, "game_continue_cash"));
			On("POST", "game/stages/(\\d+)/refresh", (r, m) => InBattle(r, "game_refresh_cash"));
			On("POST", "game/pvp/list", PvpList);
			On("POST", "game/pvp/start/(\\d+)", PvpStart);
			On("POST", "game/pvp/clear", PvpClear);
			On("POST", "monsterupgrade", MonsterUpgrade);
			On("POST", "monsters/sell", MonsterSell);
			On("POST", "dnas/sell", DnaSell);
			On("POST", "researches", ResearchStart);
			On("POST", "researches/instant", ResearchInstant);
			On("POST", "researches/([^/]+)", ResearchComplete);
			On("POST", "gachas/(dna23|dna34|heart|monster23|monster34)", Gacha);
			On("POST", "shop/(.+)", Exchange);
			On("POST", "iap/google", Iap);
			On("POST", "shophero", ShopHero);
			On("POST", "equipments/(monster|dna)-inventory", Inventory);
			On("POST", "equipments/costumes", Costume);
			On("POST", "equipments/machines/(\\d+)", BuyMachine);
			On("POST", "equipments/machines/(\\d+)/upgrade", (r, m) => Upgrade(r, "machine", int.Parse(m.Groups[1].Value)));
			On("POST", "equipments/generator", (r, m) => Upgrade(r, "generator", 0));
			On("POST", "equipments/mana-generator", (r, m) => Upgrade(r, "mana", 0));
		}

		public static JsonNode Handle(Request request)
		{
			foreach (Tuple<string, Regex, Func<Request, Match, JsonNode>> route in routes)
			{
				Match match = route.Item2.Match(request.Path);
				if (route.Item1 == request.Method && match.Success)
				{
					request.User = Store.ByToken(request.Token);
					if (request.User != null)
					{
						Begin(request, request.User);
					}
					return route.Item3(request, match);
				}
			}
			return null;
		}

		// What a request of a known user does first: the day's counters reset and the user's achievement values noted.
		static void Begin(Request r, User u)
		{
			if (u.updatedAt.Date != Rules.Now.Date)
			{
				u.usedHelpers.Clear();
				u.adCompleted.Clear();
				u.adComplete = false;
				u.adCashCount = 0;
				foreach (string key in new List<string>(u.acv.Keys))
				{
					if (key.StartsWith("acvDaily"))
					{
						u.acv[key] = 0;
					}
				}
				u.achievementsDone.RemoveAll(id => Tables.Str(Tables.Row("achievements", "index", id), "type") == "DAILY");
				u.eventCleared.Clear();
			}
			u.updatedAt = Rules.Now;
			r.Acv = new Dictionary<string, int>(u.acv);
		}

		static User Me(Request r)
		{
			if (r.User == null)
			{
				throw new Refused("unknown access token");
			}
			return r.User;
		}

		// An answer with the user's state (and the achievement values that changed) plus the request's own keys.
		static JsonObject Answer(Request r, JsonObject extra = null)
		{
			JsonObject o = extra ?? new JsonObject();
			User u = Me(r);
			Rules.State(u, o);
			foreach (KeyValuePair<string, int> pair in u.acv)
			{
				int old;
				if (r.Acv == null || !r.Acv.TryGetValue(pair.Key, out old) || old != pair.Value)
				{
					o[pair.Key] = pair.Value;
				}
			}
			if (!o.ContainsKey("status"))
			{
				o["status"] = 0;
			}
			return o;
		}

		// Continuing after a defeat or filling the mana, in a started stage: the settings' price in cash.
		static JsonNode InBattle(Request r, string price)
		{
			if (Me(r).pending == null)
			{
				throw new Refused("stage not started");
			}
			Rules.Pay(r.User, "cash", Tables.Setting(price));
			return Answer(r);
		}

		static JsonArray Ids(List<int> ids)
		{
			JsonArray list = new JsonArray();
			ids.ForEach(id => list.Add(id));
			return list;
		}

		// ---------------------------------------------------------------- account

		static JsonNode Collect(Request r, Match m)
		{
			string udid = r.Field("udid");
			if (udid.Length == 0)
			{
				throw new Refused("no udid");
			}
			if (!Store.State.devices.Contains(udid))
			{
				Store.State.devices.Add(udid);
			}
			return new JsonObject { ["status"] = 0 };
		}

		static JsonNode Login(Request r, Match m)
		{
			User u = null;
			int status = Rules.StatusNone;
			User byId = Store.ById(r.Int("id", -1));
			if (byId != null && byId.token == r.Field("accessToken"))
			{
				u = byId;
			}
			u = u ?? Store.ByToken(r.Token);
			string gid = r.Field("gId");
			if (u == null && gid.Length > 0)
			{
				u = Store.State.users.Find(x => x.gid == gid);
				if (u != null)
				{
					u.token = Guid.NewGuid().ToString("N");
					status = Rules.StatusChangeMachine;
				}
			}
			if (u == null)
			{
				string nickname = r.Field("nickname").Trim();
				if (r.Field("nickname").Length == 0)
				{
					return new JsonObject { ["status"] = Rules.StatusNeedNickName };
				}
				if (nickname.Length < 2 || nickname.Length > 10)
				{
					return new JsonObject { ["status"] = Rules.StatusNickNameInvalid };
				}
				if (Tables.Prohibited.Exists(word => string.Equals(word, nickname, StringComparison.OrdinalIgnoreCase)))
				{
					return new JsonObject { ["status"] = Rules.StatusNickNameProhibited };
				}
				if (Store.State.users.Exists(x => string.Equals(x.nickname, nickname, StringComparison.OrdinalIgnoreCase)))
				{
					return new JsonObject { ["status"] = Rules.StatusNickNameTaken };
				}
				u = Rules.NewUser(nickname);
				status = Rules.StatusCreateUser;
			}
			if (gid.Length > 0)
			{
				u.gid = gid;
			}
			u.language = r.Field("language");
			r.User = u;
			Begin(r, u);
			r.Acv = null;
			JsonObject o = new JsonObject { ["status"] = status, ["id"] = u.id, ["accessToken"] = u.token, ["deck"] = JsonNode.Parse(u.deck) };
			LoginReward(u, status == Rules.StatusCreateUser, o);
			Rules.WeeklyRewards(u);
			u.lastLogin = Rules.Now;
			return Answer(r, o);
		}

		// The login rewards of the settings (login_rewards: day, type 0 new / 1 come back / 2 daily, item), one a day:
		// a new user's run first, a run again after a week away, else the daily run.
		static void LoginReward(User u, bool created, JsonObject o)
		{
			int type = Rules.LoginNone;
			if (created || u.lastLogin.Date != Rules.Now.Date)
			{
				bool away = !created && (Rules.Now - u.lastLogin).TotalDays >= 7;
				type = created ? Rules.LoginNew : away ? Rules.LoginComeBack : u.loginEventType;
				if (created || away)
				{
					u.loginEventDay = 0;
				}
				if (type == Rules.LoginNone || u.loginEventDay >= Days(type))
				{
					u.loginEventDay = type == Rules.LoginDaily || type == Rules.LoginNone ? u.loginEventDay % Math.Max(1, Days(Rules.LoginDaily)) : 0;
					type = Rules.LoginDaily;
				}
			}
			o["login_event_type"] = type;
			if (type == Rules.LoginNone)
			{
				return;
			}
			u.loginEventType = type;
			int day = u.loginEventDay;
			foreach (JsonNode row in Tables.List(Tables.Data("settings"), "login_rewards"))
			{
				if (Tables.Int(row, "type") == Kind(type) && Tables.Int(row, "day") == day)
				{
					foreach (KeyValuePair<string, JsonNode> item in row["item"].AsObject())
					{
						Rules.Give(u, item.Key, (int)item.Value);
					}
				}
			}
			u.loginEventDay = day + 1;
			o["login_event_day"] = day;
		}

		static int Kind(int type)
		{
			return type == Rules.LoginNew ? 0 : type == Rules.LoginComeBack ? 1 : 2;
		}

		static int Days(int type)
		{
			int days = 0;
			foreach (JsonNode row in Tables.List(Tables.Data("settings"), "login_rewards"))
			{
				if (Tables.Int(row, "type") == Kind(type))
				{
					days++;
				}
			}
			return days;
		}

		static JsonNode Leave(Request r, Match m)
		{
			User u = Me(r);
			Store.State.users.Remove(u);
			Store.State.users.ForEach(x => x.friends.Remove(u.id));
			return new JsonObject { ["status"] = 0 };
		}

		// settings.json, with the end of this PvP week as pvp_rankDate.
		static JsonNode Settings(Request r, Match m)
		{
			JsonObject o = Tables.Data("settings").DeepClone().AsObject();
			o["pvp_rankDate"] = Rules.Time(Rules.WeekEnd());
			return o;
		}

		// The notices in the user's language (English where it has none).
		static JsonNode Notice(Request r, Match m)
		{
			string language = r.User?.language ?? "EN";
			JsonArray all = Tables.List("notice");
			if (Tables.Row(all, "language", language) == null)
			{
				language = "EN";
			}
			JsonArray list = new JsonArray();
			foreach (JsonNode row in all)
			{
				if (Tables.Str(row, "language") == language)
				{
					list.Add(row.DeepClone());
				}
			}
			return new JsonObject { ["notice"] = list };
		}

		// ---------------------------------------------------------------- social

		static JsonNode Users(Request r, Match m)
		{
			User u = r.User;
			JsonArray list = new JsonArray();
			foreach (User other in Store.State.users)
			{
				if (other != u)
				{
					list.Add(Rules.Brief(other, u));
				}
			}
			return new JsonObject { ["users"] = list };
		}

		static JsonNode Search(Request r, Match m)
		{
			User u = Me(r);
			string nickname = Uri.UnescapeDataString(m.Groups[1].Value).Replace('+', ' ');
			User found = Store.State.users.Find(x => x != u && string.Equals(x.nickname, nickname, StringComparison.OrdinalIgnoreCase));
			if (found == null)
			{
				return Answer(r, new JsonObject { ["status"] = 1 });
			}
			return Answer(r, new JsonObject { ["status"] = 0, ["user_info"] = Rules.Brief(found, u) });
		}

		static void Befriend(User u, int id)
		{
			User friend = Store.ById(id);
			if (friend == null || friend == u)
			{
				throw new Refused("no such user");
			}
			if (u.friends.Contains(id))
			{
				throw new Refused("already a friend");
			}
			if (u.friends.Count >= Tables.Int(Tables.Level(u.level), "friends"))
			{
				throw new Refused("friend list full");
			}
			u.friends.Add(id);
			if (!friend.friends.Contains(u.id))
			{
				friend.friends.Add(u.id);
			}
		}

		static JsonNode AddFriend(Request r, Match m)
		{
			User u = Me(r);
			int id = int.Parse(m.Groups[1].Value);
			Befriend(u, id);
			User friend = Store.ById(id);
			JsonArray researches = new JsonArray();
			foreach (Research research in friend.research)
			{
				if (research.complete > Rules.Now && research.joined.Count < 3 && research.dna.Count >= 3)
				{
					researches.Add(Rules.Json(friend, research));
				}
			}
			return Answer(r, new JsonObject { ["addFriends"] = Rules.Brief(friend, u), ["addFriendResearch"] = researches });
		}

		static JsonNode RemoveFriend(Request r, Match m)
		{
			User u = Me(r);
			int id = int.Parse(m.Groups[1].Value);
			if (!u.friends.Remove(id))
			{
				throw new Refused("not a friend");
			}
			Store.ById(id)?.friends.Remove(u.id);
			return Answer(r, new JsonObject { ["removeFriend"] = id });
		}

		static JsonNode FriendResearches(Request r, Match m)
		{
			return Answer(r, new JsonObject { ["listFriendResearch"] = Joinable(Me(r)) });
		}

		// The researches the user may join (its friends' and the tables' users', running, with room) and those it joined.
		static JsonArray Joinable(User u)
		{
			JsonArray list = new JsonArray();
			foreach (User other in Store.State.users)
			{
				if (other == u || !(other.npc || u.friends.Contains(other.id)))
				{
					continue;
				}
				if (other.npc)
				{
					Rules.StartNpcResearch(other);
				}
				foreach (Research research in other.research)
				{
					if (research.complete > Rules.Now && research.joined.Count < 3 && research.dna.Count >= 3 && !research.joined.Contains(u.id))
					{
						list.Add(Rules.Json(other, research));
					}
				}
			}
			return list;
		}

		static JsonNode JoinResearch(Request r, Match m)
		{
			User u = Me(r);
			User owner = Store.ById(r.Int("id", -1));
			Research research = owner?.research.Find(x => x.researchId == r.Field("researchId"));
			if (research == null || research.complete <= Rules.Now)
			{
				throw new Refused("no such running research");
			}
			if (research.joined.Contains(u.id) || research.joined.Count >= 3)
			{
				throw new Refused("research full");
			}
			if (u.joined.Count >= 2)
			{
				throw new Refused("already joined two researches");
			}
			research.joined.Add(u.id);
			u.joined.Add(new Joined { researchId = research.researchId, owner = owner.id });
			u.Count("acvDailyJoinResearch");
			// A user of the tables, once joined, hurries its research (as a player paying cash does): the joiner collects now.
			if (owner.npc)
			{
				research.complete = Rules.Now;
				owner.research.Remove(research);
				owner.done.Add(research);
			}
			return Answer(r, new JsonObject { ["listFriendResearch"] = Joinable(u) });
		}

		// Ending a joined research: one DNA like those researched (or gold when the DNA inventory is full).
		static JsonNode JoinComplete(Request r, Match m)
		{
			User u = Me(r);
			Joined joined = u.joined.Find(j => j.researchId == r.Field("researchId"));
			User owner = joined == null ? null : Store.ById(joined.owner);
			Research research = owner?.Research(joined.researchId);
			if (research == null || research.complete > Rules.Now)
			{
				throw new Refused("research not ended");
			}
			JsonObject reward = new JsonObject();
			if (u.dnas.Count < Rules.Capacity(u.dnaInventory))
			{
				Dna model = Rules.Pick(research.dna);
				Dna dna = Rules.AddDna(u, new Dna { type = model.type, element = model.element, grade = model.grade });
				reward["dna"] = Rules.Json(dna);
				r.NewDna.Add(dna.id);
			}
			else
			{
				int gold = Tables.Constant("RESEARCH_GOLD", research.dna.Count - 1);
				Rules.Give(u, "gold", gold);
				reward["gold"] = gold;
			}
			u.joined.Remove(joined);
			research.joined.Remove(u.id);
			if (research.joined.Count == 0)
			{
				owner.done.Remove(research);
			}
			return Answer(r, new JsonObject { ["social_research_reward"] = reward, ["newdna"] = Ids(r.NewDna), ["listFriendResearch"] = Joinable(u) });
		}

		// ---------------------------------------------------------------- gifts, achievements, quests, bonuses

		static JsonNode TakeGifts(Request r, int? id)
		{
			User u = Me(r);
			List<Gift> gifts = u.gifts.FindAll(g => id == null || g.id == id);
			if (gifts.Count == 0)
			{
				throw new Refused("no such gift");
			}
			foreach (Gift g in gifts)
			{
				if (g.monster != null)
				{
					Rules.RoomForMonsters(u, 1);
					r.NewMonsters.Add(Rules.AddMonster(u, g.monster).id);
				}
				else
				{
					Rules.Give(u, g.item, g.count);
				}
				u.gifts.Remove(g);
			}
			return Answer(r, new JsonObject { ["newmonster"] = Ids(r.NewMonsters) });
		}

		// An achievement's count, as ParsingUserAchievementValue maps the server's keys to AchievementType.
		static int AchievementCount(User u, string type)
		{
			string[] pairs =
			{
				"PlayCount:acvDailyPlayGame", "SendHeart:acvDailyHelper", "JoinResearch:acvDailyJoinResearch", "UpgradeMachineLv:acvProductLv",
				"TotalGetGold:acvGetGold", "TotalUseGold:acvUseGold", "TotalGetDiamond:acvGetDia", "TotalMonsterGacha:acvUseMonsterGacha34",
				"Total2StarGacha:acvUseDnaGacha23", "Total3StarGacha:acvUseDnaGacha34", "TotalFriendGacha:acvUseHeartGacha", "TotalSendHeart:acvUseHelper",
				"ArenaPlayCount:acvPvpPlayGame", "ArenaSuccessive:acvPvpWinStreak", "TotalWinStage:acvGameWin", "TotalKillDragon:acvDragonKill",
				"TotalKillHuman:acvHumanKill", "TotalKillAnimal:acvAnimalKill", "TotalKillGiant:acvGiantKill", "TotalGet3StarSkillDna:acvGetSkillDna3",
				"TotalGet4StarSkillDna:acvGetSkillDna4", "TotalGet3StarDna:acvGetDna3", "TotalGet4StarDna:acvGetDna4", "PlayEventClear:acvEventWin",
				"TotalWinArena:acvPvpWin", "UpgradeDragonLv:acvDragonLv", "UpgradeHumanLv:acvHumanLv", "UpgradeAnimalLv:acvAnimalLv",
				"UpgradeGiantLv:acvGiantLv", "UpgradeHeroLv:acvHeroLv", "ResearchStar1:acvResearchMon1", "ResearchStar2:acvResearchMon2",
				"ResearchStar3:acvResearchMon3", "ResearchStar4:acvResearchMon4", "ResearchStar2Hero:acvResearchHero2",
				"ResearchStar3Hero:acvResearchHero3", "ResearchStar4Hero:acvResearchHero4"
			};
			if (type == "Level")
			{
				return u.level + 1;
			}
			if (type == "UpgradeGeneratorLv")
			{
				return u.generator + 1;
			}
			if (type == "UpgradeMpGeneratorLv")
			{
				return u.manaGenerator + 1;
			}
			foreach (string pair in pairs)
			{
				if (pair.StartsWith(type + ":"))
				{
					int value;
					u.acv.TryGetValue(pair.Substring(type.Length + 1), out value);
					return type == "UpgradeMachineLv" ? value + 1 : value;
				}
			}
			return 0;
		}

		static JsonNode Achievement(Request r, Match m)
		{
			User u = Me(r);
			int id = int.Parse(m.Groups[1].Value);
			JsonNode row = Tables.Row("achievements", "index", id);
			if (row == null || u.achievementsDone.Contains(id))
			{
				throw new Refused("no such achievement or already rewarded");
			}
			if (AchievementCount(u, Tables.Str(row, "category")) < Tables.Int(row, "goal"))
			{
				throw new Refused("achievement not reached");
			}
			u.achievementsDone.Add(id);
			Rules.Give(u, "gold", Tables.Int(row, "gold"));
			Rules.Give(u, "cash", Tables.Int(row, "cash"));
			return Answer(r);
		}

		// A quest of the game's table Tables/Quest: its Bonus rewards, then the next quest (past the table's last, none: the assistant stands by).
		static JsonNode Quest(Request r, Match m)
		{
			User u = Me(r);
			int id = int.Parse(m.Groups[1].Value);
			JsonNode quest = Tables.Row(Tables.Resource("Quest") as JsonArray, "id", id.ToString());
			if (quest == null || u.questProgress != id)
			{
				throw new Refused("not the quest in progress");
			}
			foreach (JsonNode bonus in Tables.List(quest, "Bonus"))
			{
				Rules.Give(u, "gold", Tables.Int(bonus, "Reward_Gold"));
				Rules.Give(u, "cash", Tables.Int(bonus, "Reward_Cash"));
				Rules.Give(u, "heart", Tables.Int(bonus, "Reward_heart"));
				string[] dna = Tables.Str(bonus, "Reward_DNA").Split('/');
				if (dna.Length == 3)
				{
					r.NewDna.Add(Rules.AddDna(u, new Dna { grade = int.Parse(dna[0].Replace("STAR_", string.Empty)) - 1 + Rules.StarOne, type = dna[1], element = dna[2] }).id);
				}
			}
			u.questProgress = id + 1;
			return Answer(r, new JsonObject { ["newdna"] = Ids(r.NewDna) });
		}

		static JsonNode Tip(Request r, Match m)
		{
			User u = Me(r);
			if (u.tipDia >= 16)
			{
				throw new Refused("no tip left");
			}
			int bonus = Tables.Setting("tip_cash", 1);
			u.tipDia++;
			Rules.Give(u, "cash", bonus);
			return Answer(r, new JsonObject { ["diabonus"] = bonus });
		}

		// A watched advertisement: cash, a DNA or a free DNA summon, each once per interval; the third kind watched in a day
		// (advertise_completed holds the AdBonus names) also gives the complete bonus, which the client reads from that answer
		// (it never sends advertise/complete).
		static JsonNode Advertise(Request r, Match m)
		{
			User u = Me(r);
			string kind = m.Groups[1].Value;
			JsonObject reward = new JsonObject();
			JsonObject o = new JsonObject { ["reward"] = reward };
			DateTime next = Rules.Now.AddMinutes(Tables.Setting("advertise_minutes", 60));
			if ((kind == "cash" && u.adCash > Rules.Now) || (kind == "dna" && u.adDna > Rules.Now) || (kind == "gacha" && u.adGacha > Rules.Now))
			{
				throw new Refused("advertisement not available yet");
			}
			if (kind == "cash")
			{
				if (u.adCashCount >= Tables.Setting("ads_time"))
				{
					throw new Refused("no more cash advertisements today");
				}
				int cash = Tables.Setting("advertise_cash");
				Rules.Give(u, "cash", cash);
				reward["cash"] = cash;
				u.adCashCount++;
				u.adCash = next;
			}
			else
			{
				// A DNA of one star (two 20 % of the time); the free summon is drawn at once, as the 2-3 star DNA summon draws
				// (two stars, three 20 % of the time): the client shows a reward, it has no ticket to show.
				Rules.RoomForDna(u, 1);
				int stars = kind == "dna" ? (Rules.Dice.Next(100) < 80 ? 1 : 2) : (Rules.Dice.Next(100) < 20 ? 3 : 2);
				Dna dna = Rules.AddDna(u, Rules.RandomDna(stars));
				reward["dna"] = Rules.Json(dna);
				r.NewDna.Add(dna.id);
				if (kind == "dna")
				{
					u.adDna = next;
				}
				else
				{
					u.adGacha = next;
				}
			}
			string name = char.ToUpper(kind[0]) + kind.Substring(1);
			if (!u.adCompleted.Contains(name))
			{
				u.adCompleted.Add(name);
			}
			if (u.adCompleted.Count >= 3 && !u.adComplete)
			{
				u.adComplete = true;
				int cash = Tables.Setting("advertise_complete_cash", 5);
				Rules.Give(u, "cash", cash);
				o["advertise_complete_reward"] = new JsonObject { ["cash"] = cash };
			}
			o["newdna"] = Ids(r.NewDna);
			return Answer(r, o);
		}

		static JsonNode Facebook(Request r, Match m)
		{
			User u = Me(r);
			JsonObject reward = new JsonObject();
			if (r.Field("bonustype") == "connect")
			{
				if (u.fbConnect)
				{
					throw new Refused("already connected");
				}
				u.fbConnect = true;
				reward["cash"] = Tables.Setting("facebook_connect_cash", 10);
				Rules.Give(u, "cash", (int)reward["cash"]);
			}
			else
			{
				u.fbInvite++;
				reward["heart"] = Tables.Setting("facebook_invite_heart", 5);
				Rules.Give(u, "heart", (int)reward["heart"]);
			}
			return Answer(r, new JsonObject { ["reward"] = reward });
		}
	}
}
