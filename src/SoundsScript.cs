/*
 * Plays the game's sound effects through one shared AudioSource. Repeated actions such as hits,
 * kicks and pain pick a random clip from a set, while power-ups, results, invisibility, armor and
 * the power ball use fixed clips. Every call scales its volume by intensity, which Start sets to 0
 * when the player's sound preference is off.
 */
using System;
using UnityEngine;

public class SoundsScript : MonoBehaviour
{
    public AudioSource audioSource;

    public AudioClip[] defenseHitSounds;
    public AudioClip[] incommingHitSounds;
    public AudioClip[] kickHitSounds;
    public AudioClip[] kickSounds;
    public AudioClip[] painSounds;
    
    public AudioClip powerUpGreenSound;
    public AudioClip powerUpRedSound;

    public AudioClip wonSound;
    public AudioClip lostSound;

    public AudioClip invisibleInSound;
    public AudioClip invisibleOutSound;

    public AudioClip armorSound;

    public AudioClip powerBallSound;

	/// <summary>
	/// Volume scale passed to every PlayOneShot; at 0 the calls still run but are silent.
	/// </summary>
	public float intensity = 1f;


	// Use this for initialization
	void Start ()
	{
        // Sound turned off in the preferences zeroes intensity once at start, and nothing in this
        // class raises it again.
        if (!PreferencesManager.PlayerDefinition.sound)
        {
            intensity = 0;
        }
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

    public void PlayDefenseHitSound()
    {
		// Random.Range with int bounds excludes the maximum, so i runs from 0 to Length - 1. Each
		// clip array needs at least one entry: an empty one yields index 0 and the lookup throws.
		int i = UnityEngine.Random.Range(0, defenseHitSounds.Length);
        audioSource.PlayOneShot(defenseHitSounds[i], intensity);
    }

    public void PlayIncommingHitSound()
    {
        int i = UnityEngine.Random.Range(0, incommingHitSounds.Length);
        audioSource.PlayOneShot(incommingHitSounds[i], intensity);
    }

    public void PlayKickHitSound()
    {
        int i = UnityEngine.Random.Range(0, kickHitSounds.Length);
        // Kick hits and pain play at three times the base intensity, e.g. 3 at the default 1, and
        // stay silent when intensity is 0.
        audioSource.PlayOneShot(kickHitSounds[i], intensity * 3);
    }

	public void PlayPainSound()
	{
		int i = UnityEngine.Random.Range(0, painSounds.Length);
		audioSource.PlayOneShot(painSounds[i], intensity * 3);
	}

    public void PlayKickSound()
    {
        int i = UnityEngine.Random.Range(0, kickSounds.Length);
        audioSource.PlayOneShot(kickSounds[i], intensity);
    }

    public void PlayPowerUpGreenSound()
    {
        audioSource.PlayOneShot(powerUpGreenSound, intensity);
    }

    public void PlayPowerUpRedSound()
    {
        audioSource.PlayOneShot(powerUpRedSound, intensity);
    }

    public void PlayWonSound()
    {
        audioSource.PlayOneShot(wonSound, intensity);
    }

    public void PlayLostSound()
    {
        audioSource.PlayOneShot(lostSound, intensity);
    }

    public void PlayInvisibleInSound()
    {
        audioSource.PlayOneShot(invisibleInSound, intensity);
    }

    public void PlayInvisibleOutSound()
    {
        audioSource.PlayOneShot(invisibleOutSound, intensity);
    }

    public void PlayArmorSound()
    {
        audioSource.PlayOneShot(armorSound, intensity);
    }

    public void PlayPowerBallSound()
    {
        audioSource.PlayOneShot(powerBallSound, intensity);
    }
}
