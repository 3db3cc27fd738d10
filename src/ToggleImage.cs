/*
 * Two-state button image that sets the button's normal sprite to trueSpriteName or falseSpriteName
 * and flips it on each click.
 */
using UnityEngine;

	public class ToggleImage : MonoBehaviour
	{
		public bool startingState = true;
		public string trueSpriteName;
		public string falseSpriteName;

		public UIButton button;

		public bool State { get; private set; }
	
		void Start () {
			State = startingState;
			// A global volume of 0, as set by a saved mute, forces the off image at start.
			if (AudioListener.volume == 0) {
				State = false;
			}
			if (State) {
				button.normalSprite = trueSpriteName;
			}else{
				button.normalSprite = falseSpriteName;
			}
		}

		public void OnClick() {
			State = !State;
			if (State) {
				button.normalSprite = trueSpriteName;
			}else{
				button.normalSprite = falseSpriteName;
			}
		}
}
