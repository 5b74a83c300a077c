/*
 * Reset works only in play mode: it asks the player data manager to reset, clears PlayerPrefs, and
 * quits once the reset callback fires.
 */
using PrilaVo.Framework.Systems;
using UnityEngine;
using PlayFab;

using PlayFab.ClientModels;
public class ResetProfile : MonoBehaviour
{
	public void Reset()
	{
		if (!Application.isPlaying) return;
		    PlayerDataManager.Reset(OnComplete);		
			
			
			PlayerPrefs.DeleteAll ();
		
	}

	private void OnComplete()
	{
        Debug.Log("Reset completed");
		Application.Quit();
	}



}
