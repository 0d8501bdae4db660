/*
 * Plays each sound whose clip bears the given name; Awake publishes the latest instance
 * statically.
 */
using UnityEngine;

public class AudiosManager : MonoBehaviour
{
	public static AudiosManager instance;
	public AudioSource[] sounds;

	void Awake()
	{
		instance = this;
	}

	public void PlayingSound(string name)
	{
		foreach (AudioSource sound in sounds)
		{
			if (sound.clip.name == name)
			{
				sound.Play();
			}
		}
	}
}
