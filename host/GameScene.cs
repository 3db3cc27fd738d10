// The engine's part of the scene "sc_game": builds its objects and sets their fields as the scene file would.
using UnityEngine;

/// <summary>
/// Host.Command and the tests tap these four buttons through these fields; each Build call points
/// them at the objects it has just made.
/// </summary>
public static class GameScene {
	public static GameObject playButton, soundButton, rateButton, tapButton;

	private static GameObject Make(string name, GameObject parent) {
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the root; otherwise the stub's parent setter also
		// adds it to the parent's children list.
		go.transform.parent = parent?.transform;
		return go;
	}

	/// <summary>
	/// The new() constraint is needed to pass T on to AddComponent, which has the same constraint.
	/// </summary>
	private static T Make<T>(string name, GameObject parent) where T : Component, new() {
		return Make(name, parent).AddComponent<T>();
	}

	private static UISprite Sprite(string name, GameObject parent, string spriteName) {
		UISprite sprite = Make<UISprite>(name, parent);
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>
	/// Two objects are made: a UIWidget named name + "Panel" that holds the width, and under it the
	/// UIGrid object. The grid object is returned, so callers put their cells directly under the
	/// grid; for example Grid("Slots", parent, 1000) gives SlotsPanel (width 1000) with a child
	/// Slots.
	/// </summary>
	private static GameObject Grid(string name, GameObject parent, int width) {
		UIWidget panel = Make<UIWidget>(name + "Panel", parent);
		panel.width = width;
		return Make<UIGrid>(name, panel.gameObject).gameObject;
	}

	/// <summary>
	/// The length, in seconds, is what the AudioSource stub adds to the clock to decide when
	/// playing ends.
	/// </summary>
	private static AudioClip Clip(string name, float length) {
		return new AudioClip { name = name, length = length };
	}

	/// <summary>
	/// The sprite starts on frame name + "0". At two frames per second each of the four frames
	/// stays about half a second, and a non-looping animation stops on name + "3".
	/// </summary>
	private static UISpriteAnimation Animation(string name, bool loop) {
		UISpriteAnimation animation = Sprite(name, null, name + "0").gameObject.AddComponent<UISpriteAnimation>();
		animation.frames = new[] { name + "0", name + "1", name + "2", name + "3" };
		animation.framesPerSecond = 2f;
		animation.loop = loop;
		return animation;
	}

	public static void Build() {
		// Load destroys every object not marked by DontDestroyOnLoad and resets
		// timeSinceLevelLoad, so a second Build starts from an empty scene apart from marked
		// objects.
		Engine.Load("sc_game");
		Make<SaveGameController>("SaveGameController", null);
		// The controllers all sit on one object, so GetComponent on any of them finds the others.
		GameObject root = Make("GameController", null);
		root.AddComponent<GameController>();
		GameUIController ui = root.AddComponent<GameUIController>();
		DayNightSystem dayNight = root.AddComponent<DayNightSystem>();
		AnimationsController animations = root.AddComponent<AnimationsController>();
		Menu menu = root.AddComponent<Menu>();
		menu.menuType = MenuType.GameMenu;
		root.AddComponent<GooglePlayServices>();
		root.AddComponent<AdMob>();

		AudioSource music = Make<AudioSource>("MusicPlayer", null);
		MusicPlayer player = music.gameObject.AddComponent<MusicPlayer>();
		// The source starts on the first track; the lengths decide when the stub reports each
		// track finished.
		player.playlist = new[] { Clip("track1", 95f), Clip("track2", 120f), Clip("track3", 80f) };
		music.clip = player.playlist[0];
		SoundPlayer sounds = Make<SoundPlayer>("SoundPlayer", null);
		// One object carries two sources, one for one-shot sounds and one for the looping sound;
		// sources lists both in that order.
		sounds.oneShotSoundsSource = sounds.gameObject.AddComponent<AudioSource>();
		sounds.loopSoundSource = sounds.gameObject.AddComponent<AudioSource>();
		sounds.sources = new[] { sounds.oneShotSoundsSource, sounds.loopSoundSource };
		// The tap clip is registered under the path Sounds, so Resources.LoadAll("Sounds") returns
		// it and no other clip.
		Resources.Add("Sounds", Clip("tap", 0.3f));

		ui.mainMenu = Make("MainMenu", null);
		playButton = Sprite("PlayButton", ui.mainMenu, "btn_play").gameObject;
		soundButton = Sprite("SoundButton", ui.mainMenu, "sound_on").gameObject;
		ToggleImage toggle = soundButton.AddComponent<ToggleImage>();
		// The stub's UIButton.normalSprite setter writes to the UISprite on the same object, which
		// Sprite has already added.
		toggle.button = soundButton.AddComponent<UIButton>();
		toggle.trueSpriteName = "sound_on";
		toggle.falseSpriteName = "sound_off";
		rateButton = Sprite("RateButton", ui.mainMenu, "btn_rate").gameObject;
		rateButton.AddComponent<OpenUrl>().andoidURL = "market://details?id=com.example.farm";

		ui.gameMenu = Make("GameScreen", null);
		ui.cashLabel = Make<UILabel>("CashLabel", ui.gameMenu);
		ui.multiplierIcon = Sprite("MultiplierIcon", ui.gameMenu, "x2");
		// Host.Print skips disabled widgets, so the icon is not printed until something enables
		// it.
		ui.multiplierIcon.enabled = false;
		tapButton = Sprite("TapButton", ui.gameMenu, "btn_tap").gameObject;
		ClickButton click = tapButton.AddComponent<ClickButton>();
		click.normalSpriteName = "btn_tap";
		click.pressedSpriteName = "btn_tap_pressed";
		// The pause button is the same object as menu.gameMenuButton, and Host taps it through the
		// menu.
		menu.gameMenuButton = Sprite("PauseButton", ui.gameMenu, "btn_pause").gameObject;

		ui.farmSlotsContainer = Grid("Slots", ui.gameMenu, 1000);
		ui.FarmSlots = new FarmSlot[10];
		// Ten slots are made, and only slot 0 is marked available. Each slot gets a child icon
		// sprite, which GetComponentInChildren<UISprite> on the slot finds because the slot object
		// has no sprite of its own.
		for (int i = 0; i < 10; i++) {
			ui.FarmSlots[i] = Make<FarmSlot>("Slot" + i, ui.farmSlotsContainer);
			ui.FarmSlots[i].index = i;
			ui.FarmSlots[i].isAvailable = i == 0;
			Make<UISprite>("Slot" + i + "Icon", ui.FarmSlots[i].gameObject);
		}
		ui.scoreLabelsContainer = Make("Scores", ui.gameMenu).transform;
		ui.scorePrefab = new GameObject("Score");
		// The GameObject constructor adds every object to Engine.objects. Removing the template
		// keeps it out of frames, Print and the serializer, while copies made by Instantiate
		// register themselves as usual.
		Engine.objects.Remove(ui.scorePrefab);
		ui.scorePrefab.AddComponent<UILabel>();
		ui.scorePrefab.AddComponent<ScoreTextScript>();

		ui.buyDialogContainer = Sprite("BuyDialog", ui.gameMenu, "dialog").gameObject;
		ui.buyPriceLabel = Make<UILabel>("BuyPrice", ui.buyDialogContainer);
		// Hiding the dialog also hides its price label, since activeInHierarchy looks up through
		// the parents.
		ui.buyDialogContainer.SetActive(false);
		ui.buyMenuContainer = Sprite("BuyMenu", ui.gameMenu, "buy_menu").gameObject;
		ui.seedsContainer = Grid("Seeds", ui.buyMenuContainer, 800);
		ui.Seeds = new Seed[4];
		for (int i = 0; i < 4; i++) {
			ui.Seeds[i] = Sprite("Seed" + i, ui.seedsContainer, "seed" + i).gameObject.AddComponent<Seed>();
			// Prices are 100 × 5^i, giving 100, 500, 2500 and 12500 for the four seeds.
			ui.Seeds[i].buyPrice = 100 * (int)Mathf.Pow(5f, i);
		}
		ui.buyMenuContainer.SetActive(false);

		menu.gameMenu = Sprite("PauseMenu", null, "menu_pause").gameObject;
		menu.winMenu = Sprite("WinMenu", null, "menu_win").gameObject;
		menu.looseMenu = Sprite("LoseMenu", null, "menu_lose").gameObject;
		menu.gameMenu.SetActive(false);
		menu.winMenu.SetActive(false);
		menu.looseMenu.SetActive(false);

		animations.cowAnimation = Animation("Cow", true);
		// Because the cow animation starts disabled, the stub skips its Update until something
		// enables it.
		animations.cowAnimation.enabled = false;
		// The scarecrow plays once and stops on its last frame.
		animations.pugaloAnimation = Animation("Scarecrow", false);
		animations.bird = Sprite("Bird", null, "bird").gameObject;
		animations.tweenScript = animations.bird.AddComponent<TweenPosition>();
		animations.leftSpawners = new GameObject[3];
		animations.rightSpawners = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			animations.leftSpawners[i] = Make("LeftSpawner" + i, null);
			// Spawners stand at x −700 and 700, at heights 200, 260 and 320.
			animations.leftSpawners[i].transform.localPosition = new Vector3(-700f, 200f + 60f * i, 0f);
			animations.rightSpawners[i] = Make("RightSpawner" + i, null);
			animations.rightSpawners[i].transform.localPosition = new Vector3(700f, 200f + 60f * i, 0f);
		}
		dayNight.nightLamp = Sprite("NightLamp", null, "night_lamp");
		// Host.Print shows only widgets with alpha above zero, so alpha 0 keeps the lamp and fader
		// off the printout.
		dayNight.nightLamp.alpha = 0f;
		dayNight.nightFader = Make<UITexture>("NightFader", null);
		dayNight.nightFader.alpha = 0f;
	}
}
