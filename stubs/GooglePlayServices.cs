// Stand-in for the sign-in and leaderboard service: signs in at once and prints each score posted; no network.
using UnityEngine;

public class GooglePlayServices : MonoBehaviour {
	public static GooglePlayServices Instance;

	public bool Authenticated { get; set; }

	void Awake() {
		Instance = this;
	}

	void Start() {
		Authenticate();
	}

	public void Authenticate() {
		Authenticated = true;
		Debug.Log("Signed in");
	}

	public void PostToLeaderboard(int score) {
		Debug.Log("Leaderboard: posted " + score);
	}
}
