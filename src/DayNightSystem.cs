/*
 * Loops day and night over three dayTimeSec periods, fading a lamp sprite and a half-strength
 * overlay texture and flipping isDay at the half-way points. The cycle advances only while the
 * game is started.
 */
using UnityEngine;

	public class DayNightSystem : MonoBehaviour
	{
    	public static DayNightSystem Instance;
 
    	public UISprite nightLamp;
    	public UITexture nightFader;
		public float dayTimeSec = 5f;
		public bool isDay = true;

		private float currentTimer;
		
		private GameController gc;
		private bool gameStarted;

		void Awake()
		{
			Instance = this;
		}
		
		void Start ()
		{
			gc = GameController.Instance;
		}
		
		void Update ()
		{
			gameStarted = gc.gameStarted;
			if (gameStarted) {
				DayNightCycle();
			}
		}

		private void DayNightCycle() {
			currentTimer += Time.deltaTime;
			// The order of the checks matters. With dayTimeSec 5, NightStart fades alpha from 0 to
			// 1 between 5 and 10 s. From 10 s NightEnd runs after NightStart and wins, fading back
			// to 0 by 15 s. At 15 s DayStart resets the timer first, so the later checks see 0.
			if (currentTimer >= dayTimeSec * 3) {
				DayStart();
			}
			if (currentTimer >= dayTimeSec) {
				NightStart();
			}
			if (currentTimer >= dayTimeSec * 2) {
				NightEnd();
			}
			if (currentTimer >= dayTimeSec * 2.5 && !isDay) {
				isDay = true;
			}
			// With dayTimeSec 5, night lasts from 7.5 to 12.5 s. The upper bound keeps this check
			// from undoing the flip back to day.
			if (currentTimer >= dayTimeSec * 1.5 && currentTimer < dayTimeSec * 2.5 && isDay) {
				isDay = false;
			}
		}

		private void DayStart() {
			currentTimer = 0;
			nightLamp.alpha = 0;
			nightFader.alpha = 0;
		}

		private void NightStart() {
			float opacity = (currentTimer - dayTimeSec) / dayTimeSec;
			nightLamp.alpha = opacity;
			nightFader.alpha = opacity / 2;
		}

		private void NightEnd() {
			float opacity = 1 - (currentTimer - dayTimeSec * 2) / dayTimeSec;
			nightLamp.alpha = opacity;
			nightFader.alpha = opacity / 2;
		}
}
