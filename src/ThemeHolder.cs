using UnityEngine;

/// <summary>
/// Lives in the scene ThemeHolder_&lt;level&gt;, which GamePlay loads additively: the road pieces
/// (a cycle, in order) and the sky of that level.
/// </summary>
public class ThemeHolder : MonoBehaviour {

	public static ThemeHolder agent;
	public Transform[] roadPrefabs;
	public Texture skyTexture;

	void Awake () {
		agent = this;
	}
}
