// Stand-in for the save-game serializer: SaveGame stores the number, bool and string fields of every live
// component whose class is marked [SerializeAll] into PlayerPrefs; Resume writes the newest save back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

public class SerializeAll : Attribute {
}

public static class LevelSerializer {
	public static int MaxGames = 20;
	public static bool IsDeserializing;
	public static event Action<string, float> Progress;
	public static event Action Deserialized;

	private const string savesKey = "LevelSerializerSaves";

	private static List<Dictionary<string, string>> Saves() {
		return JsonSerializer.Deserialize<List<Dictionary<string, string>>>(PlayerPrefs.GetString(savesKey, "[]"));
	}

	private static IEnumerable<(Component, FieldInfo)> Fields() {
		return from go in Engine.objects
			from c in go.components
			where c.GetType().IsDefined(typeof(SerializeAll))
			from f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
			where f.FieldType.IsPrimitive || f.FieldType == typeof(string)
			select (c, f);
	}

	public static bool CanResume { get { return Saves().Count > 0; } }

	public static void SaveGame(string name) {
		var save = new Dictionary<string, string> { ["name"] = name };
		foreach (var (c, f) in Fields()) {
			save[c.GetType().Name + "." + f.Name] = Convert.ToString(f.GetValue(c), CultureInfo.InvariantCulture);
		}
		var saves = Saves();
		saves.Insert(0, save);
		PlayerPrefs.SetString(savesKey, JsonSerializer.Serialize(saves.Take(MaxGames)));
	}

	public static void Resume() {
		var save = Saves()[0];
		IsDeserializing = true;
		foreach (var (c, f) in Fields()) {
			if (save.TryGetValue(c.GetType().Name + "." + f.Name, out string value)) {
				f.SetValue(c, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
			}
		}
		IsDeserializing = false;
		Progress?.Invoke("Loading", 1f);
		Deserialized?.Invoke();
	}
}
