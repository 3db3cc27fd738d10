using UnityEngine;

public class ClickButton : MonoBehaviour {
	/*按钮状态的参数*/
	public string normalSpriteName;
	public string pressedSpriteName;
	private UISprite sprite;
	// Use this for initialization
	void Start () {
		// Needs a UISprite on this GameObject, else OnPress fails on null.
		this.sprite = GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/*鼠标按下与松开按钮的状态*/
	void OnPress(bool isPressed){
		// False arrives on release, restoring the normal sprite.
		if(isPressed){
			this.sprite.spriteName = pressedSpriteName;
		}else{
			this.sprite.spriteName = normalSpriteName;
		}
	}
}
