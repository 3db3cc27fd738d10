// Stand-ins for the NGUI interface kit: widgets, grid, button, sprite animation and position tween, as
// plain MonoBehaviours that hold what the host prints.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public float alpha = 1f;
	public int depth;
	public int width;
}

public class UISprite : UIWidget {
	public string spriteName;
}

public class UILabel : UIWidget {
	public string text;
}

public class UITexture : UIWidget {
}

public class UIGrid : MonoBehaviour {
	public float cellWidth;

	public void Reposition() {
		int i = 0;
		foreach (Transform child in transform.children) {
			if (child.gameObject.activeSelf) {
				child.localPosition = new Vector3(cellWidth * i++, 0f, 0f);
			}
		}
	}
}

public class UIButton : MonoBehaviour {
	private string normal;

	public string normalSprite {
		get { return normal; }
		set { normal = value; GetComponent<UISprite>().spriteName = value; }
	}
}

public class UISpriteAnimation : MonoBehaviour {
	public string[] frames;
	public float framesPerSecond = 10f;
	public bool loop = true;
	private int index;
	private float delta;
	private bool active = true;

	public bool isPlaying { get { return enabled && active; } }

	public void Reset() {
		active = true;
		index = 0;
		delta = 0f;
		GetComponent<UISprite>().spriteName = frames[0];
	}

	void Update() {
		delta += Time.deltaTime;
		if (!active || delta < 1f / framesPerSecond) {
			return;
		}
		delta = 0f;
		if (++index == frames.Length) {
			index = loop ? 0 : index - 1;
			active = loop;
		}
		GetComponent<UISprite>().spriteName = frames[index];
	}
}

public class TweenPosition : MonoBehaviour {
	public Vector3 from, to;
	public float duration = 1f;
	private float factor;
	private bool playing;

	public void ResetToBeginning() {
		factor = 0f;
		transform.localPosition = from;
	}

	public void Play() { playing = true; }

	void Update() {
		if (playing) {
			factor = Math.Min(1f, factor + Time.deltaTime / duration);
			transform.localPosition = factor < 1f ? from + (to - from) * factor : to;
			playing = factor < 1f;
		}
	}
}
