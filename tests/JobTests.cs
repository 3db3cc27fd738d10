/*
 * Drives the built scene through Host commands and frame runs, and checks the game end to end. It
 * covers starting and leaving play, tap income and floating score labels, the tap-streak
 * multiplier, slot and seed purchases, day and night, scenery cycles, music and sounds, menus,
 * saving, leaderboard posts, and resuming a save in a second process.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests : GameTest {
	private static AudioSource Music { get { return MusicPlayer.Instance.GetComponent<AudioSource>(); } }

	[Fact]
	public void PlayShowsTheGameAndBackStoresAndSaves() {
		// Output captures console lines, and that is where the ad stub's message appears.
		string output = Output(() => Do("play"));
		Assert.True(ui.gameMenu.activeSelf);
		Assert.False(ui.mainMenu.activeSelf);
		Assert.True(Music.isPlaying);
		Assert.Contains("Ad: interstitial shown", output);

		Do("tap");
		output = Output(() => Do("menu"));
		Assert.True(ui.mainMenu.activeSelf);
		Assert.False(Music.isPlaying);
		// Leaving play is expected to store the whole part of the all-time cash as TotalScore.
		Assert.Equal((int)gc.cashAllTheTime, PlayerPrefs.GetInt("TotalScore"));
		Assert.Contains("Leaderboard: posted", output);
		Assert.True(LevelSerializer.CanResume);
	}

	[Fact]
	public void TapPaysAndItsLabelFloatsUpAndFades() {
		Do("play");
		float cash = gc.currentCash;
		// Sending only the press leaves the pressed sprite showing; the next tap command's release
		// puts the normal sprite back.
		GameScene.tapButton.SendMessage("OnPress", true);
		Assert.Equal("btn_tap_pressed", GameScene.tapButton.GetComponent<UISprite>().spriteName);
		Do("tap");
		Assert.Equal("btn_tap", GameScene.tapButton.GetComponent<UISprite>().spriteName);
		// The upper bound allows for income earned in the three frames after the command.
		Assert.InRange(gc.currentCash - cash, 2f, 2.1f);

		// Exactly one copy of the Score template exists; Instantiate names copies with a "(Clone)"
		// suffix.
		GameObject score = Engine.objects.Single(o => o.name == "Score(Clone)");
		Assert.Equal("+2", score.GetComponent<UILabel>().text);
		float y = score.transform.localPosition.y;
		// Half a second later the label has risen and is about half faded; after a full second it
		// has been destroyed.
		Engine.Run(0.5f);
		Assert.True(score.transform.localPosition.y > y);
		Assert.InRange(score.GetComponent<UILabel>().alpha, 0.3f, 0.7f);
		Engine.Run(0.5f);
		Assert.DoesNotContain(score, Engine.objects);
	}

	[Fact]
	public void TapStreakRaisesTheMultiplierAndAPauseDropsIt() {
		Do("play");
		while (gc.cashMultiplierCurrentTime < 61f) {
			Do("tap", "wait 1.5");
			float streak = gc.cashMultiplierCurrentTime;
			// The expected multiplier by streak length is 1 under 5 s, 2 under 10 s, 3 under 60 s
			// and 5 otherwise; for example, a 7.5 s streak gives 2.
			int expected = streak < 5f ? 1 : streak < 10f ? 2 : streak < 60f ? 3 : 5;
			Assert.Equal(expected, gc.cashMultiplier);
			Assert.Equal(expected > 1, ui.multiplierIcon.enabled);
			// For multiplier 1 this compares "x1" with itself, so the sprite is checked only while
			// the icon is shown.
			Assert.Equal("x" + expected, expected > 1 ? ui.multiplierIcon.spriteName : "x1");
		}
		Do("tap");
		Assert.Equal(gc.cashPerSec * 5 * 2, gc.cashPerClick);

		// A 2 s gap, longer than the 1.5 s waits in the loop, ends the streak.
		Do("wait 2");
		Assert.Equal(1, gc.cashMultiplier);
		Assert.False(ui.multiplierIcon.enabled);
	}

	[Fact]
	public void IncomeIsOnePlusFiveForEachSlotLevel() {
		Do("play");
		ui.FarmSlots[0].level = 2;
		ui.FarmSlots[3].level = 1;
		Do("wait 1");
		// Levels 2 and 1 make 1 + 5 × (2 + 1) = 16 cash per second, so 2 s adds about 32.
		Assert.Equal(16, gc.cashPerSec);
		float cash = gc.currentCash;
		Do("wait 2");
		Assert.InRange(gc.currentCash - cash, 32f, 33.5f);
		Assert.Equal(((int)gc.currentCash).ToString(), ui.cashLabel.text);
	}

	[Fact]
	public void OnlyTheNextSlotCanBeBoughtAndOnlyWithEnoughCash() {
		Do("play");
		for (int i = 0; i < 10; i++) {
			// Slot i costs 300 × 5^i: 300, 1500, 7500 and so on, up to 585937500 for slot 9, which
			// still fits in an int.
			Assert.Equal(300 * (int)Mathf.Pow(5f, i), ui.FarmSlots[i].buyPrice);
			Assert.Equal(i == 0 ? "lock_on" : "lock_off", ui.FarmSlots[i].GetComponentInChildren<UISprite>().spriteName);
		}
		// Slot 1 is not yet available, so tapping it opens no dialog.
		Do("slot 1");
		Assert.False(ui.buyDialogContainer.activeSelf);

		Do("slot 0");
		Assert.True(ui.buyDialogContainer.activeSelf);
		Assert.Equal("300", ui.buyPriceLabel.text);
		// With the starting cash the purchase is refused.
		Do("buy");
		Assert.False(ui.FarmSlots[0].isPurchased);

		gc.currentCash = 400f;
		Do("slot 0", "buy");
		Assert.True(ui.FarmSlots[0].isPurchased);
		// 400 − 300 leaves about 100. The bought slot shows its plant, and slot 1 unlocks at 1500.
		Assert.InRange(gc.currentCash, 100f, 101f);
		Assert.Equal("a0_plant", ui.FarmSlots[0].GetComponentInChildren<UISprite>().spriteName);
		Assert.Equal("lock_on", ui.FarmSlots[1].GetComponentInChildren<UISprite>().spriteName);
		Do("slot 1");
		Assert.Equal("1500", ui.buyPriceLabel.text);
	}

	[Fact]
	public void SeedsUpgradeABoughtSlotLevelByLevel() {
		Do("play");
		gc.currentCash = 300f;
		// Tapping a bought slot opens the seed menu, where only the first seed is offered.
		Do("slot 0", "buy", "slot 0");
		Assert.True(ui.buyMenuContainer.activeSelf);
		Assert.True(ui.Seeds[0].isAvailable && !ui.Seeds[0].isPurchased);
		Assert.False(ui.Seeds[1].isAvailable);

		Do("seed 1");
		Assert.False(ui.buyDialogContainer.activeSelf);
		gc.currentCash = 50f;
		// 50 cash is below the first seed's 100, so the level stays 0.
		Do("seed 0", "buy");
		Assert.Equal(0, ui.FarmSlots[0].level);

		gc.currentCash = 150f;
		Do("seed 0");
		Assert.Equal("100", ui.buyPriceLabel.text);
		Do("buy");
		Assert.Equal(1, ui.FarmSlots[0].level);
		// 150 − 100 leaves about 50, and level 1 raises income to 1 + 5 = 6 per second.
		Assert.InRange(gc.currentCash, 50f, 51f);
		Assert.Equal("a1_plant", ui.FarmSlots[0].GetComponentInChildren<UISprite>().spriteName);
		Assert.Equal(6, gc.cashPerSec);

		// Reopening shows seed 0 bought and seed 1 offered; tapping a bought seed opens no dialog.
		Do("close", "slot 0");
		Assert.True(ui.Seeds[0].isAvailable && ui.Seeds[0].isPurchased);
		Assert.True(ui.Seeds[1].isAvailable && !ui.Seeds[1].isPurchased);
		Assert.False(ui.Seeds[2].isAvailable);
		Do("seed 0");
		Assert.False(ui.buyDialogContainer.activeSelf);
	}

	[Fact]
	public void NightFadesInAndOutOverThreeDayLengths() {
		DayNightSystem day = DayNightSystem.Instance;
		Do("play");
		Engine.Run(0.2f);
		// t is time since play: three frames after the command plus the 0.2 s run. In each 15 s
		// cycle the lamp stays 0 for 5 s, rises to 1 over 5 s and falls over 5 s, and the fader
		// follows at half. It counts as day before 7.5 s and from 12.5 s; for example, t = 7.76
		// expects lamp 0.552 and night.
		for (float t = 0.26f; t < 17f; t += 0.5f) {
			float phase = t % 15f;
			float lamp = phase < 5f ? 0f : phase < 10f ? (phase - 5f) / 5f : 1f - (phase - 10f) / 5f;
			Assert.Equal(lamp, day.nightLamp.alpha, 0.03f);
			Assert.Equal(lamp / 2f, day.nightFader.alpha, 0.03f);
			Assert.Equal(phase < 7.5f || phase >= 12.5f, day.isDay);
			Engine.Run(0.5f);
		}
		// After the game leaves to the menu, the lamp keeps its alpha.
		Do("wait 6", "menu");
		float alpha = day.nightLamp.alpha;
		Do("wait 2");
		Assert.Equal(alpha, day.nightLamp.alpha);
	}

	[Fact]
	public void SceneryMovesInItsCyclesAndTheBirdCrosses() {
		AnimationsController scenery = gc.GetComponent<AnimationsController>();
		Do("play");
		// Lines the clock up with a 30 s boundary; the cow is expected to play in the first 5 s of
		// each 30 s.
		RunUntilSecond(30, 0);
		for (int i = 0; i < 30; i++) {
			Assert.Equal((int)Time.realtimeSinceStartup % 30 < 5, scenery.cowAnimation.enabled);
			Engine.Run(1f);
		}
		// The scarecrow is expected to start as each 45 s cycle turns: not playing at second 44,
		// playing one second later.
		RunUntilSecond(45, 44);
		Assert.False(scenery.pugaloAnimation.isPlaying);
		Engine.Run(1f);
		Assert.True(scenery.pugaloAnimation.isPlaying);

		scenery.leftSpawners = scenery.leftSpawners.Take(1).ToArray();
		TweenPosition tween = scenery.tweenScript;
		for (int flight = 0; flight < 10; flight++) {
			RunUntilSecond(20, 1);
			// The bird must leave from a spawner on one side and aim at one on the other side,
			// with scale x 1 when it starts from the left.
			bool fromLeft = scenery.leftSpawners.Any(s => s.transform.localPosition == tween.from);
			Assert.Contains(fromLeft ? scenery.leftSpawners : scenery.rightSpawners, s => s.transform.localPosition == tween.from);
			Assert.Contains(fromLeft ? scenery.rightSpawners : scenery.leftSpawners, s => s.transform.localPosition == tween.to);
			Assert.Equal(fromLeft ? 1f : -1f, scenery.bird.transform.localScale.x);
			Assert.Contains(tween.duration, new[] { 2f, 3f });
			Engine.Run(2.5f);
			Assert.Equal(tween.to, scenery.bird.transform.localPosition);
		}
	}

	[Fact]
	public void MusicPlaysThePlaylistInOrderOrAtRandom() {
		foreach (AudioClip clip in MusicPlayer.Instance.playlist) {
			// With 1 s tracks, 6.5 s of play gives seven starts, wrapping from track3 back to
			// track1.
			clip.length = 1f;
		}
		string[] played = Tracks(() => { Do("play"); Engine.Run(6.5f); });
		Assert.Equal(new[] { "track1", "track2", "track3", "track1", "track2", "track3", "track1" }, played);

		MusicPlayer.Instance.musicPlayerMode = MusicPlayerMode.RandomPlay;
		played = Tracks(() => Engine.Run(20f));
		// In random mode, 20 s gives about twenty starts that are not all the same track.
		Assert.InRange(played.Length, 19, 21);
		Assert.True(played.Distinct().Count() > 1);

		Do("menu");
		// The main menu stops the music, and play starts it again.
		Assert.Empty(Tracks(() => Engine.Run(2f)));
		Assert.False(Music.isPlaying);
		Do("play");
		Assert.True(Music.isPlaying);

		Do("menu");
		// Playing with an empty playlist must not fail.
		MusicPlayer.Instance.playlist = new AudioClip[0];
		Do("play", "wait 1");
		MusicPlayer.Instance = null;
		GameObject kept = new GameObject("KeptMusic");
		kept.AddComponent<AudioSource>().playOnAwake = true;
		MusicPlayer player = kept.AddComponent<MusicPlayer>();
		player.dontDestroy = true;
		player.playlist = new AudioClip[0];
		Engine.Run(1f);
		// Load spares only objects marked by DontDestroyOnLoad, so this expects the player with
		// dontDestroy set to have marked its object and to have become Instance.
		Engine.Load("sc_menu");
		Assert.Contains(kept, Engine.objects);
		Assert.Same(player, MusicPlayer.Instance);
	}

	private static string[] Tracks(System.Action action) {
		// Keeps the music lines and takes their fourth word: "Sound: MusicPlayer plays track1 at
		// volume 1" gives track1.
		return Output(action).Split('\n').Where(l => l.StartsWith("Sound: MusicPlayer")).Select(l => l.Split(' ')[3]).ToArray();
	}

	[Fact]
	public void SoundsPlayOneAtATimeLoopAndMute() {
		SoundPlayer sounds = SoundPlayer.Instance;
		AudioClip tap = new AudioClip { name = "tap" };
		string output = Output(() => { sounds.PlaySound("tap"); sounds.PlaySound(tap); sounds.PlaySound("moo"); });
		// Only one tap start is expected from these three calls while the 0.3 s clip is still
		// playing.
		Assert.Single(output.Split('\n'), l => l.Contains("SoundPlayer plays tap"));
		Engine.Run(0.4f);
		// After 0.4 s the clip has ended, so tap plays again. A clip named moo, which is not among
		// the loaded sounds, gives a warning.
		output = Output(() => { sounds.PlaySound(tap); sounds.PlaySound(new AudioClip { name = "moo" }); });
		Assert.Contains("SoundPlayer plays tap", output);
		Assert.Contains("Warning: Can't find audioclip with name : moo", output);

		sounds.PlayLoopSound(tap);
		// The stub reports a looping source as playing whatever the clip length.
		Engine.Run(5f);
		Assert.True(sounds.loopSoundSource.isPlaying);
		sounds.StopLoopSound();
		Assert.False(sounds.loopSoundSource.isPlaying);

		sounds.MuteSounds(true);
		Assert.Contains("plays tap (muted)", Output(() => sounds.PlaySound("tap")));
	}

	[Fact]
	public void MenusPauseMuteAndEndTheGame() {
		Do("sound");
		Assert.Equal(0f, AudioListener.volume);
		// Muting sets the volume to 0 and stores AudioMute as 0, and both survive a rebuild of the
		// scene.
		Assert.Equal(0, PlayerPrefs.GetInt("AudioMute", 1));
		Assert.Equal("sound_off", GameScene.soundButton.GetComponent<UISprite>().spriteName);
		GameScene.Build();
		Engine.Run(0.1f);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("sound_off", GameScene.soundButton.GetComponent<UISprite>().spriteName);
		Do("sound");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("sound_on", GameScene.soundButton.GetComponent<UISprite>().spriteName);

		Menu menu = Menu.Instance;
		Do("play");
		float cash = gc.currentCash;
		Do("pause", "wait 2");
		Assert.Equal(cash, gc.currentCash);
		Assert.True(menu.gameMenu.activeSelf);
		Assert.False(menu.gameMenuButton.activeSelf);
		// Pausing freezes income and lowers the volume to 0.3; resuming brings both back.
		Assert.Equal(0.3f, AudioListener.volume);
		Do("resume", "wait 1");
		Assert.True(gc.currentCash > cash);
		Assert.Equal(1f, AudioListener.volume);

		menu.Win();
		Engine.Run(0.1f);
		Assert.True(menu.winMenu.activeSelf);
		menu.GameOver();
		Engine.Run(0.1f);
		Assert.True(menu.looseMenu.activeSelf);
		// Losing sets timeScale to 0, which makes the stub's deltaTime 0, and mutes every sound
		// source.
		Assert.Equal(0f, Time.timeScale);
		Assert.All(SoundPlayer.Instance.sources, s => Assert.True(s.mute));
		Do("exit");
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void RateOpensTheStore() {
		Assert.Contains("Opening market://details?id=com.example.farm", Output(() => Do("rate")));
	}

	[Fact]
	public void TheGameSavesDuringPlayAndSignsInAgain() {
		Do("play");
		PlayerPrefs.DeleteAll();
		// Saves are expected after 60 s of play, on going home and on quit, and each is checked
		// after wiping PlayerPrefs.
		Engine.Run(60f);
		Assert.True(LevelSerializer.CanResume);
		PlayerPrefs.DeleteAll();
		Do("home");
		Assert.True(LevelSerializer.CanResume);
		PlayerPrefs.DeleteAll();
		Engine.Broadcast("OnApplicationQuit", null);
		Assert.True(LevelSerializer.CanResume);

		GooglePlayServices.Instance.Authenticated = false;
		// Returning to the app is expected to sign in again.
		Do("return");
		Assert.True(GooglePlayServices.Instance.Authenticated);

		Do("menu");
		PlayerPrefs.DeleteAll();
		// From the main menu, neither going home, nor 61 s of waiting, nor quitting is expected to
		// save.
		Do("home", "wait 61");
		Engine.Broadcast("OnApplicationQuit", null);
		Assert.False(LevelSerializer.CanResume);
	}

	[Fact]
	public void ANewStartResumesTheSave() {
		string folder = Directory.CreateTempSubdirectory().FullName;
		// Two host processes share one temporary folder, so the PlayerPrefs.json written at the
		// first exit is read by the second. After 30 s at 1 cash per second, the first run posts
		// 30.
		Assert.Contains("Leaderboard: posted 30", Start(folder, "play\nwait 30\nexit\n"));
		string second = Start(folder, "play\n");
		Assert.Contains("PlayButton: btn_play", second);
		// The trailing space matches exactly 30, not 300, since Print writes " alpha" right after
		// the text.
		Assert.Contains("CashLabel: 30 ", second);
		Directory.Delete(folder, true);
	}

	private static string Start(string folder, string input) {
		// Runs the assembly holding Host with dotnet. Closing its input ends the host's read loop,
		// which then quits and saves.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", typeof(Host).Assembly.Location) { WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true };
		using (Process host = Process.Start(start)) {
			host.StandardInput.Write(input);
			host.StandardInput.Close();
			return host.StandardOutput.ReadToEnd();
		}
	}

	[Fact]
	public void TheTotalIsPostedOnlyWhenSignedIn() {
		Do("play", "tap");
		// The tap's 2 cash is posted on going home, and posts follow every 60 s and on quit; once
		// signed out, leaving play posts nothing.
		Assert.Contains("Leaderboard: posted 2", Output(() => Do("home")));
		Assert.Contains("Leaderboard: posted", Output(() => Engine.Run(60f)));
		Assert.Contains("Leaderboard: posted", Output(() => Engine.Broadcast("OnApplicationQuit", null)));
		GooglePlayServices.Instance.Authenticated = false;
		Assert.DoesNotContain("Leaderboard", Output(() => Do("menu")));
	}

	[Fact]
	public void GridsAreSizedFromTheirParentsJustAfterLoad() {
		// Reposition places active children at cellWidth × i, so with 200 the tenth slot sits at
		// 1800 and the fourth seed at 600.
		Assert.Equal(200f, ui.farmSlotsContainer.GetComponent<UIGrid>().cellWidth);
		Assert.Equal(200f, ui.seedsContainer.GetComponent<UIGrid>().cellWidth);
		Assert.Equal(new Vector3(1800f, 0f, 0f), ui.FarmSlots[9].transform.localPosition);
		Assert.Equal(new Vector3(600f, 0f, 0f), ui.Seeds[3].transform.localPosition);
	}
}
