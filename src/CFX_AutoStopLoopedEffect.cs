using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f;	// For how long will the effect be played (in seconds)
	
	private float stopTime;				// The exact time at which to stop the effect (in seconds)

	// Called when the object is enabled
	void OnEnable()
	{
		// Counts down from effectDuration, so each re-enable restarts the full duration.
		stopTime = effectDuration;
	}

	// Update is called once per frame
	void Update()
	{
		if (stopTime > 0)
		{
			stopTime -= Time.deltaTime;
			
			// Runs once per enable, because stopTime then stays at or below zero. Stop(true) also
			// stops child particle systems.
			if (stopTime <= 0)
			{
				ParticleSystem ps = GetComponent<ParticleSystem>();

				ps.Stop(true);

				// Disable the demo script as well
				CFX_Demo_Translate dt = gameObject.GetComponent<CFX_Demo_Translate>();
				if (dt != null) dt.enabled = false;
			}
		}
	}
}
