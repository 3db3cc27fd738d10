// The engine's part at run time: runs the scene's frames, hands typed taps to its objects and prints what
// the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host {
	/// <summary>
	/// Holds the last printed line for each widget, or null while it is hidden; Print compares
	/// against it so that only changes are written.
	/// </summary>
	private static Dictionary<UIWidget, string> shown = new Dictionary<UIWidget, string>();

	static void Main() {
		GameScene.Build();
		// Three frames of 0.02 s let new components get Awake, Start and Update before the first
		// print.
		Engine.Run(3 * Engine.frameTime);
		Print();
		string line;
		// Reading stops at the end of input, or once Application.Quit has set isQuitting.
		while (!Application.isQuitting && (line = Console.ReadLine()) != null) {
			Command(line);
			Print();
		}
		// Quit handlers run before PlayerPrefs.Save, so what they store reaches the file.
		Engine.Broadcast("OnApplicationQuit", null);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Order is press, click, then the action the button would call when clicked, then release. A
	/// null button runs only the action.
	/// </summary>
	private static void Tap(GameObject button, Action wiring) {
		button?.SendMessage("OnPress", true);
		button?.SendMessage("OnClick");
		wiring?.Invoke();
		button?.SendMessage("OnPress", false);
	}

	public static void Command(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1] : "";
		// A missing argument gives "", which fails to parse, so isIndex is false; negative numbers
		// also give false. A slot or seed command whose guard fails falls to the default "Unknown
		// command" line.
		bool isIndex = int.TryParse(arg, out int n) && n >= 0;
		GameController gc = GameController.Instance;
		GameUIController ui = GameUIController.Instance;
		Menu menu = Menu.Instance;
		switch (words.FirstOrDefault()) {
			case "play": Tap(GameScene.playButton, gc.StartGame); break;
			case "tap": Tap(GameScene.tapButton, () => { gc.ButtonClick(); SoundPlayer.Instance.PlaySound("tap"); }); break;
			case "slot" when isIndex && n < ui.FarmSlots.Length: Tap(ui.FarmSlots[n].gameObject, null); break;
			case "seed" when isIndex && n < ui.Seeds.Length: Tap(ui.Seeds[n].gameObject, null); break;
			case "buy": Tap(null, ui.ConfirmBuy); break;
			case "no": Tap(null, ui.CloseBuyDialog); break;
			case "close": Tap(null, ui.CloseBuyMenu); break;
			case "pause": Tap(menu.gameMenuButton, menu.ShowGameMenu); break;
			case "resume": Tap(null, menu.CloseGameMenu); break;
			case "sound": Tap(GameScene.soundButton, menu.MuteSound); break;
			case "rate": Tap(GameScene.rateButton, null); break;
			case "menu": Tap(null, gc.BackToMainMenu); break;
			case "exit": Tap(null, menu.QuitGame); break;
			case "home": Engine.Broadcast("OnApplicationPause", true); break;
			case "return": Engine.Broadcast("OnApplicationPause", false); break;
			// Invariant culture reads "1.5" as one and a half whatever the machine's locale.
			case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
				Engine.Run(seconds);
				break;
			default: Console.WriteLine("Unknown command: " + line); break;
		}
		// Every line, even an unknown one, is followed by three frames so its effects settle
		// before Print.
		Engine.Run(3 * Engine.frameTime);
	}

	public static void Print() {
		foreach (GameObject go in Engine.objects) {
			foreach (UIWidget widget in go.components.OfType<UIWidget>()) {
				string state = null;
				if (widget.enabled && go.activeInHierarchy && widget.alpha > 0f) {
					// A label shows its text, a sprite its sprite name and any other widget its
					// type name; a label with null text falls through to "UILabel".
					string look = (widget as UILabel)?.text ?? (widget as UISprite)?.spriteName ?? widget.GetType().Name;
					Vector3 p = go.transform.position;
					state = string.Format(CultureInfo.InvariantCulture, "{0}: {1} alpha {2:0.##} at ({3:0.#}, {4:0.#})", go.name, look, widget.alpha, p.x, p.y);
				}
				// Hidden widgets store null, so a widget that reappears in its old state is
				// printed again.
				if (state != null && (!shown.TryGetValue(widget, out string last) || last != state)) {
					Console.WriteLine(state);
				}
				shown[widget] = state;
			}
		}
	}
}
