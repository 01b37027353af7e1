/*
 * Holds a machine's audio sources; playSound sets the given source's pitch on every call but
 * starts it only when it is not already playing.
 */
using UnityEngine;


public class machineSounds : MonoBehaviour {


	public AudioSource moveSound;
	public AudioSource stopSound;
	public AudioSource[] otherSounds;

	
	private void Start () {
	
	}
	
	
	
	private void playMove()
	{
		playSound(moveSound, 1f);
	}
	
	
	private void playStop()
	{
		
	}
	
	
	
	
	private void playOther(int index)
	{
		
	}
	
	
	public void playSound(AudioSource sound, float pitch)
	{
		sound.GetComponent<AudioSource>().pitch = pitch;

		if(!sound.isPlaying){
			sound.Play();
		}
	}
}
