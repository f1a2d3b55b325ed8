/*
 * Shows and hides the save-slot panel, and clears the play-previous-level flag on Awake.
 */
using UnityEngine;

public class SlotPanelBehaviour : MonoBehaviour
{
	public void Awake()
	{
		LevelLoadHelper._playPreviousLevel=false;
	}
	
	public void OnShow()
	{
		this.gameObject.SetActive(true);
	}
	
	public void OnBack()
	{
		this.gameObject.SetActive(false);
	}
}
