/*
 * Keeps the first TacticalMode that starts in staticTactics and toggles a global pause on each
 * TacticalPauseBroadcast. Pausing shows the pause label and sets Time.timeScale to 0; resuming
 * hides it and sets the scale back to 1.
 */
using System;
using UnityEngine;

public class TacticalMode : MonoBehaviour
{
	public GameObject pauseLabel;
	
	public static bool tacticalPause;
	
	public static TacticalMode staticTactics;

	private void Start()
	{
		if (TacticalMode.staticTactics == null)
		{
			TacticalMode.staticTactics = this;
		}
		else
		{
			// Removes only this component, not its GameObject; Unity runs OnDisable first, which
			// drops this component's broadcast subscription.
			UnityEngine.Object.Destroy(this);
		}
	}


	private void OnEnable()
	{
		Common.TacticalPauseBroadcast += SwitchPause;
	}


	private void OnDisable()
	{
		Common.TacticalPauseBroadcast -= SwitchPause;
	}


	private void SwitchPause()
	{
		if (TacticalMode.tacticalPause)
		{
			TacticalMode.tacticalPause = false;
			this.pauseLabel.SetActive(TacticalMode.tacticalPause);
			Time.timeScale = 1F;
		}
		else
		{
			TacticalMode.tacticalPause = true;
			this.pauseLabel.SetActive(TacticalMode.tacticalPause);
			Time.timeScale = 0F;
		}
	}

}
