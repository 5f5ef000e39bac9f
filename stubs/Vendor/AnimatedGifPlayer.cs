// Replacement for the OldMoatGames AnimatedGifPlayer asset: loads the GIF, reads its size and gives a texture of that size (the frames are not decoded).
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace OldMoatGames
{
	public class AnimatedGifPlayer : MonoBehaviour
	{
		public delegate void OnReadyAction ();
		public event OnReadyAction OnReady;

		public string FileName;
		public bool AutoPlay;
		public Texture2D GifTexture;

		public void Init ()
		{
			StartCoroutine (Load ());
		}

		IEnumerator Load ()
		{
			byte[] bytes;
			if (FileName.StartsWith ("http://") || FileName.StartsWith ("https://")) {
				WWW www = new WWW (FileName);
				yield return www;
				if (www.error != null) {
					Debug.LogWarning ("AnimatedGifPlayer: cannot load " + FileName + ": " + www.error);
					yield break;
				}
				bytes = www.bytes;
			} else {
				// Ready comes a frame later, as with a download, so a handler added after Init still hears it.
				yield return null;
				bytes = File.ReadAllBytes (FileName);
			}
			if (bytes == null || bytes.Length < 10 || bytes [0] != 'G' || bytes [1] != 'I' || bytes [2] != 'F') {
				Debug.LogError ("AnimatedGifPlayer: not a GIF: " + FileName);
				yield break;
			}
			// Logical screen width and height, little-endian, at bytes 6-9.
			GifTexture = new Texture2D (bytes [6] | bytes [7] << 8, bytes [8] | bytes [9] << 8);
			GifTexture.name = Path.GetFileName (FileName);
			RawImage image = GetComponent<RawImage> ();
			if (image != null)
				image.texture = GifTexture;
			if (OnReady != null)
				OnReady ();
		}
	}
}
