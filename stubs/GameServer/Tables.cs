// Stand-in for the game's server: the tables it answers from (data/*.json, the bundles' text tables, the game's own text tables:
// prohibited words, quests, skills, hero offers).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServerStub
{
	static class Tables
	{
		public static string Root;
		static readonly Dictionary<string, JsonNode> data = new Dictionary<string, JsonNode>();
		public static Dictionary<int, JsonNode> Stages = new Dictionary<int, JsonNode>();
		public static Dictionary<int, JsonNode> EventStages = new Dictionary<int, JsonNode>();
		public static List<string> MonsterTypes = new List<string>();
		public static List<string> Elements = new List<string>();
		public static readonly List<JsonNode> Heroes = new List<JsonNode>();
		public static List<string> Prohibited = new List<string>();

		public static void Load(string root)
		{
			Root = root;
			data.Clear();
			Stages.Clear();
			EventStages.Clear();
			MonsterTypes.Clear();
			Elements.Clear();
			Heroes.Clear();
			Prohibited.Clear();
			resources.Clear();
			foreach (string file in Directory.GetFiles(Path.Combine(root, "bundles"), "*.txt"))
			{
				string name = Path.GetFileNameWithoutExtension(file);
				JsonNode table = JsonNode.Parse(File.ReadAllText(file));
				if (name.Contains("EventStage"))
				{
					foreach (JsonNode row in table.AsArray())
					{
						EventStages[Int(row, "Index")] = row;
					}
				}
				else if (name.Contains("NewHeroMonster"))
				{
					Heroes.AddRange(table.AsArray());
				}
				else if (name.Contains("NewMonster"))
				{
					foreach (JsonNode row in table.AsArray())
					{
						AddOnce(MonsterTypes, Str(row, "Type"));
					}
				}
				else if (name.Contains("Stage"))
				{
					foreach (JsonNode row in table["StageData"].AsArray())
					{
						Stages[Int(row, "stage")] = row;
						foreach (JsonNode monster in (row["view"]?["monsters"] as JsonArray) ?? new JsonArray())
						{
							foreach (char element in Str(monster, "ELEMENT"))
							{
								AddOnce(Elements, element.ToString());
							}
						}
					}
				}
			}
			MonsterTypes.RemoveAll(t => t.Length != 1 || t == "O" || t == "G");
			string words = ResourceFile("prohibited");
			foreach (string line in words == null ? new string[0] : File.ReadAllLines(words))
			{
				if (line.Trim().Length > 0)
				{
					Prohibited.Add(line.Trim());
				}
			}
		}

		// The game's own text table Tables/<name>.txt: beside the binaries (Resources/) or in the repo above them (src/Resources/).
		static string ResourceFile(string name)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Tables", name + ".txt");
			for (string dir = Root; !File.Exists(file) && dir != null; dir = Path.GetDirectoryName(dir))
			{
				file = Path.Combine(dir, "src", "Resources", "Tables", name + ".txt");
			}
			return File.Exists(file) ? file : null;
		}

		static readonly Dictionary<string, JsonNode> resources = new Dictionary<string, JsonNode>();

		public static JsonNode Resource(string name)
		{
			JsonNode node;
			if (!resources.TryGetValue(name, out node))
			{
				string file = ResourceFile(name);
				node = file == null ? null : JsonNode.Parse(File.ReadAllText(file));
				resources[name] = node;
			}
			return node;
		}

		// The hero table's row of a type, or null when the type is no hero's.
		public static JsonNode HeroRow(string type)
		{
			return Heroes.Find(row => Str(row, "TYPE") == type);
		}

		static void AddOnce(List<string> list, string value)
		{
			if (!string.IsNullOrEmpty(value) && !list.Contains(value))
			{
				list.Add(value);
			}
		}

		// data/<name>.json, or null when the table is not there.
		public static JsonNode Data(string name)
		{
			JsonNode node;
			if (!data.TryGetValue(name, out node))
			{
				string file = Path.Combine(Root, "data", name + ".json");
				node = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) : null;
				data[name] = node;
			}
			return node;
		}

		// A data table that is a list; empty where there is no such file (no data/events.json is shipped: no event runs).
		public static JsonArray List(string name)
		{
			return Data(name) as JsonArray ?? new JsonArray();
		}

		// The list under a row's key, or an empty one where the row has none.
		public static JsonArray List(JsonNode row, string key)
		{
			return (row[key] as JsonArray) ?? new JsonArray();
		}

		// A number of settings.json; the fallback where it names none.
		public static int Setting(string key, int fallback = 0)
		{
			return Int(Data("settings"), key, fallback);
		}

		// A value of constants.json: a number, or a list of them by grade (index; past its end, the last).
		public static int Constant(string key, int index = 0)
		{
			JsonNode value = Data("constants")[key];
			JsonArray list = value as JsonArray;
			return list == null ? (int)value : (int)list[Math.Min(index, list.Count - 1)];
		}

		// The row of levels.json for a user level (every user's level is one of them).
		public static JsonNode Level(int level)
		{
			return Row("levels", "level", level);
		}

		// The first row of a data table, or of the list, whose key has the value; null where none has (or there is no list).
		public static JsonNode Row(string table, string key, int value)
		{
			return Row(List(table), key, value.ToString());
		}

		public static JsonNode Row(JsonArray list, string key, string value)
		{
			foreach (JsonNode row in list ?? new JsonArray())
			{
				if (Str(row, key) == value)
				{
					return row;
				}
			}
			return null;
		}

		public static int Int(JsonNode node, string key, int fallback = 0)
		{
			JsonNode value = node?[key];
			if (value == null)
			{
				return fallback;
			}
			double number;
			return double.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (int)number : fallback;
		}

		public static string Str(JsonNode node, string key)
		{
			return node?[key]?.ToString() ?? string.Empty;
		}
	}
}
