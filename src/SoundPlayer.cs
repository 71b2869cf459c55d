/*
 * Plays the cached AudioSource every time the object is enabled.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour {

	public AudioSource audioSource;
	void Awake (){

		audioSource = GetComponent<AudioSource> ();
	}

	void OnEnable(){
		audioSource.Play ();
	}
}
