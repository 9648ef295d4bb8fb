using UnityEngine;

/// <summary>
/// Plays the clips in a random order and moves on once a clip's length has elapsed, either looping
/// or stopping at the end.
/// </summary>
public class PlaylistScript : MonoBehaviour
{
	public bool loop = true;
	public AudioSource   controlledAudioSource;
	public AudioClip[]   audioClips;
	
	// State variables
	private float timer;	
	private float currentAudioClipLength;	
	private int   iterator;	
	private bool  playlistEnded;

    private float volume;	
	
	// Use this for initialization
	void Start( ) {
		
		// Randomize array order
		for( int i = 0; i < audioClips.Length; i++ ) {
			
			// Swaps random pairs; this mixes the order but does not give every ordering an equal
			// chance.
			int firstIndex = Random.Range( 0, audioClips.Length );
			int secondIndex = Random.Range( 0, audioClips.Length );
			
			AudioClip auxAudioClip = audioClips[ firstIndex ];
			audioClips[ firstIndex ] = audioClips[ secondIndex ];
			audioClips[ secondIndex ] = auxAudioClip;
		}
		
		// Start playing if there is any song
		if ( audioClips.Length > 0 ) {
			PlayCurrentClip( );
		}

        volume = controlledAudioSource.volume;
	}
	
	// Update is called once per frame
	void Update( ) {
		// If there were any clips and the playlist has not ended
		if ( audioClips.Length > 0 && !playlistEnded ) {
			
			// Update the timer
			timer += Time.deltaTime;
			
			// If end of a clip was reached play next, once music is on
			if ( timer > currentAudioClipLength && PreferencesManager.PlayerDefinition.music ) {
				
				// Check if we should and can loop
				if ( iterator + 1 == audioClips.Length ) {
					if ( loop ) {
						iterator = 0;
					} else {
						controlledAudioSource.Stop( );		//we were governing the last play clip
						playlistEnded = true;
						return;
					}
				} else {
					iterator++;
				}

				// Play other
				PlayCurrentClip( );
			}
		}

        // Runs every frame, so turning music off mutes at once and turning it back on restores the
        // volume captured in Start.
        if ( PreferencesManager.PlayerDefinition.music ) 
        {
            controlledAudioSource.volume = volume; 
        } else {
            controlledAudioSource.volume = 0;
        }
	}
	
	private void PlayCurrentClip( )
    {
		// With music off no clip starts; Update moves on only once music is on again.
		if ( !PreferencesManager.PlayerDefinition.music ) 
        {
            return;
        }

			
		controlledAudioSource.Stop( ); //we need to stop it to reset the progress (if the newly assigned clip does not have the same time length, the behavior of Play() is undetermined)
		controlledAudioSource.clip = audioClips[iterator];
		currentAudioClipLength = audioClips[iterator].length;
		timer = 0.0f;
		controlledAudioSource.Play();
	}
	
	private void PlayFromIndex( int index ) {
		if ( index >= 0 && index < audioClips.Length ) {
			iterator = index;
			PlayCurrentClip( );
			
			playlistEnded = false;
		} else {
			Debug.Log( "Index " + index + " is out of the audio clip range." );
		}
	}
}
