/*
 * Fades a UI element's alpha to zero over duration seconds and then destroys the object,
 * optionally spinning and growing it each frame. Start caches the components and picks a random
 * scale, and Update lowers alpha on each component that is present.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFade : MonoBehaviour {
	private RawImage rwImg;
	private Image img;
	private Text txt;

	public bool shouldRotate = true;
	public bool shouldScale;
	public float duration;

	// Use this for initialization
	void Start () {
		// A zero duration would divide by zero in Update, so it falls back to one second.
		if (duration == 0)
			duration = 1;
		rwImg = transform.GetComponent<RawImage> ();
		img = transform.GetComponent<Image> ();
		txt = transform.GetComponent<Text> ();

		// A duration of exactly 0.7 keeps the object's scale here and stops the Image branch from
		// destroying it.
		if (txt == null && duration !=0.7f ) {
			float newScale = Random.Range (0.5f, 1.5f);
			transform.localScale = new Vector3 (newScale, newScale, newScale);
		}

	}

	// Update is called once per frame
	void Update () {


		if (rwImg != null) {
			rwImg.color = new Color (rwImg.color.r, rwImg.color.g, rwImg.color.b,
				(rwImg.color.a - Time.deltaTime * 1 / duration));
			if (rwImg.color.a <= 0)
				Destroy (gameObject);
		}

		if (img != null) {
			img.color = new Color (img.color.r, img.color.g, img.color.b,
				(img.color.a - Time.deltaTime * 1 / duration));
			if (img.color.a <= 0 && duration != 0.7f)
				Destroy (gameObject);
		}

		if (txt != null) {
			txt.color = new Color (txt.color.r, txt.color.g, txt.color.b,
				(txt.color.a - Time.deltaTime * 1 / duration));
			// Text also drifts up one unit per frame, and the two-argument constructor sets z to
			// 0.
			transform.position = new Vector3 (transform.position.x, transform.position.y + 1);
			if (txt.color.a <= 0)
				Destroy (gameObject);
		}

		if (shouldRotate) {
			// Rotation and growth are applied per frame without deltaTime, so they run faster at
			// higher frame rates.
			transform.Rotate (0, 0, 10);
		}

		if (shouldScale) {
			transform.localScale *= 1.03f;
		}

	}
}
