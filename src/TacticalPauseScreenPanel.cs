/*
 * Every frame, shows the hiding panel exactly while TacticalMode.tacticalPause is set.
 */
using UnityEngine;

public class TacticalPauseScreenPanel : MonoBehaviour
{
	public GameObject hidingPanel;
	
	private void Update()
	{
		hidingPanel.SetActive(TacticalMode.tacticalPause);		
	}

}
