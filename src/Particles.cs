using UnityEngine;
using System.Collections;

/*
Particles

Turns a group of particle systems on for a given time, then switches them off again
and hands the object back to its pool.

*/

public class Particles : PooledObject
{	
	public ParticleSystem[] particles;

	Coroutine instance;
	int i, j;

	void Start()
	{
		for( i = 0; i < particles.Length; ++i ){
			particles[i].gameObject.SetActive( false );
		}
	}
	
	/// <summary>
	/// Hides the systems whenever the object is disabled, so a pooled object comes back dark.
	/// </summary>
	void OnDisable(){
		for( i = 0; i < particles.Length; ++i ){
			particles[i].gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Restarts the burst. A running timer is stopped first so an earlier call cannot switch this
	/// burst off or return it to the pool early.
	/// </summary>
	public void OneShot( float time, int skip = 1 ){

		if( instance != null ){
			StopCoroutine( instance );
		}
		
			for( i = 0; i < particles.Length; ++i ){
				particles[i].gameObject.SetActive( true );
				// Restart is true, so each system resets and fast-forwards by skip seconds. The
				// burst then appears already under way.
				particles[i].Simulate( skip, false, true );
				if( ! particles[i].isPlaying ){
					particles[i].Play();
				}
			}
			instance = StartCoroutine( TurnOff(time) );

	}

	/// <summary>
	/// Waits in scaled time, so a paused time scale also delays the switch-off.
	/// </summary>
	IEnumerator TurnOff( float time ){
		yield return new WaitForSeconds( time );

			for( j = 0; j < particles.Length ; ++j ){
				particles[j].gameObject.SetActive( false );
				pooler.ReturnToPool( this.gameObject );
			}
		yield return null;
	}

}
