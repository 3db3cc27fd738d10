/*
 * Xunit makes one instance per test, so each test starts with every object destroyed, PlayerPrefs
 * emptied, the scene rebuilt and 0.1 s run. The clock is not reset and keeps counting across
 * tests. The helpers send host commands, capture console output and run frames to a given second
 * of a cycle.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public abstract class GameTest {
	protected GameTest() {
		foreach (GameObject go in Engine.objects.ToArray()) {
			UnityEngine.Object.Destroy(go);
		}
		PlayerPrefs.DeleteAll();
		GameScene.Build();
		Engine.Run(0.1f);
	}

	protected static GameController gc { get { return GameController.Instance; } }
	protected static GameUIController ui { get { return GameUIController.Instance; } }

	protected static void Do(params string[] commands) {
		foreach (string command in commands) {
			Host.Command(command);
		}
	}

	protected static string Output(Action action) {
		StringWriter writer = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(writer);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return writer.ToString();
	}

	protected static void RunUntilSecond(int period, int second) {
		// For example, period 30 and second 0 runs frames until the whole seconds are a multiple
		// of 30; if they already are, no frame runs.
		while ((int)Time.realtimeSinceStartup % period != second) {
			Engine.Run(Engine.frameTime);
		}
	}
}
