/*
 * Runs ambient scene animations only while GameController reports the game started: the cow
 * animation, the pugalo animation and a bird flight between random spawn points. Each trigger
 * takes whole seconds since startup modulo a period and is checked every frame, so a condition
 * stays true for every frame of that second. The isBirdFly flag keeps the bird from being
 * relaunched until EndFly sees it arrive.
 */
using System;
using Random = UnityEngine.Random;
using UnityEngine;

	public class AnimationsController : MonoBehaviour
	{
		public UISpriteAnimation cowAnimation;
		public UISpriteAnimation pugaloAnimation;

		public GameObject bird;

		public int pugaloOnesPerSec = 45;
		public int cowOnesPerSec = 30;

		public int cowAnimationTime = 5;
		public int birdMoveTime = 2;

		public int birdOnesPerSec = 20;

		private int currentTimeSinceStartup;

		private DayNightSystem dayNight;

		public GameObject[] leftSpawners;
		public GameObject[] rightSpawners;

		public TweenPosition tweenScript;

		private bool isBirdFly;

		private GameController gc;
		private bool gameStarted;

		void Start ()
		{
			gc = GameController.Instance;
			dayNight = DayNightSystem.Instance;
		}
		
		void Update ()
		{
			gameStarted = gc.gameStarted;
			if (gameStarted) {
				// The time is truncated to whole seconds. With cowOnesPerSec 30 and
				// cowAnimationTime 5, the cow animates from second 30 to 35, from 60 to 65, and so
				// on.
				currentTimeSinceStartup = (int)Time.realtimeSinceStartup;
				if (currentTimeSinceStartup % cowOnesPerSec == 0) {
					cowAnimation.enabled = true;
				}
				if (currentTimeSinceStartup % cowOnesPerSec == cowAnimationTime) {
					cowAnimation.enabled = false;
				}
				// The isPlaying check stops the repeated frames of the matching second from
				// restarting an animation that is already under way.
				if (currentTimeSinceStartup % pugaloOnesPerSec == 0 && !pugaloAnimation.isPlaying) {
					pugaloAnimation.Reset();
				}
				if (currentTimeSinceStartup % birdOnesPerSec == 0 && !isBirdFly) {
					BirdFly();
				}
				EndFly();
			}
		}

		private void BirdFly ()
		{
			isBirdFly = true;
			int orientation = Random.Range(0, 2);
			int leftSpawnerIndex = Random.Range(0, leftSpawners.Length);
			int rightSpawnerIndex = Random.Range(0, rightSpawners.Length);

			// Integer Random.Range excludes the upper bound, so the duration is 2 or 3 seconds and
			// the depth is 10 or 11.
			tweenScript.duration = Random.Range(2, 4);
			bird.GetComponent<UIWidget>().depth = Random.Range(10, 12);
			if (orientation == 0) {
				bird.transform.localScale = Vector3.one;
				tweenScript.from = leftSpawners[leftSpawnerIndex].transform.localPosition;
				tweenScript.to = rightSpawners[rightSpawnerIndex].transform.localPosition;
			} else if (orientation == 1) {
				// A negative x scale mirrors the sprite for a right-to-left flight.
				bird.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
				tweenScript.from = rightSpawners[rightSpawnerIndex].transform.localPosition;
				tweenScript.to = leftSpawners[leftSpawnerIndex].transform.localPosition;
			}
			tweenScript.ResetToBeginning();
			tweenScript.Play();
		}

		private void EndFly() {
			// Clears the flag once the tween has moved the bird exactly to its end position.
			if (bird.transform.localPosition == tweenScript.to && isBirdFly) {
				isBirdFly = false;
			}
		}
}
