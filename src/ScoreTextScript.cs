/*
 * Floating score label that drifts and fades out linearly over fadeTime, then destroys itself.
 */
using UnityEngine;

public class ScoreTextScript : MonoBehaviour
{
	public float fadeTime = 1.0f;

	private float startTime;
	private Vector3 moveDirection;
	private UILabel label;
	
	private void Start ()
	{
		label = GetComponent<UILabel>();
		startTime = Time.time;
		// The per-frame step is fixed here, using the deltaTime of the first frame.
		moveDirection = new Vector3(Random.Range(-0.5f, 0.5f) * Time.deltaTime, Random.Range(0.1f, 0.4f) * Time.deltaTime, 0f);
	}
	
	private void Update ()
	{
		transform.Translate(moveDirection);
		float alpha = 1f - (Time.time - startTime) / fadeTime;
		label.alpha = alpha;
		if (alpha <= 0f)
		{
			Destroy(gameObject);
		}
	}
}
