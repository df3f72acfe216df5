/*
 * Plays its attached audio once on start when sound is enabled.
 */
using UnityEngine;

public class TD_Spark : MonoBehaviour
{
	private void Start()
	{
		if (GameData.EnableSound)
		{
			audio.Play();
		}
	}

	private void Update()
	{
	}
}
