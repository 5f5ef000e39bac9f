/*
 * Keeps only the map at index selectedLevel-1 active and destroys all others.
 */
using UnityEngine;

public class MapSelecter : MonoBehaviour 
{
	public Transform[] maps;

	void Awake()
	{
		for(int i=0;i<maps.Length;i++)
		{
			if(i== (PlayerPrefs.GetInt("selectedLevel")-1))
			{
				maps[i].gameObject.SetActive(true);
			}
			else
			{
				Destroy(maps[i].gameObject);
			}
		}
	}
}
