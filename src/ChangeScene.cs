/*
 * Loads the scene at build index 0 each time nextScene is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChangeScene : MonoBehaviour
{
	private string[] sceneNamesArray = { "AppPromoScene", "New Scene", "New Scene 1" };

	static int sceneNumber = 5;
	public void nextScene()
	{
		Application.LoadLevel(0);
		sceneNumber++;
	}
}
