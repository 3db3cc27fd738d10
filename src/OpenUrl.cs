/*
 * Opens the andoidURL link when the object is clicked.
 */
using UnityEngine;

	public class OpenUrl : MonoBehaviour
	{
		public string andoidURL;
		public string iosURL;

		void OnClick() {
			Application.OpenURL(andoidURL);
		}
}
