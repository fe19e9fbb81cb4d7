/*
 * Switches between gameplay and an in-game menu by toggling two canvases and the global time
 * scale. ChangeToMenu can freeze time. ChangeToPlay first reapplies settings on the linked player,
 * control buttons and boost sprite setters, then always restores time to 1, either directly or
 * after a real-time delay.
 */
using UnityEngine;
using System.Collections;

public class IngameMenuChanger : MonoBehaviour
{

	public GameObject playerCanvas;
	public GameObject inGameMenuMaster;
	public bool isSetTimeScale;

    public Player playerScript;
    public ControlButtons controlButtonsScript;

    public LRBoostSpriteSetter[] lRBoostSpriteSetterScripts;

	public void ChangeToPlay(){
        if (playerScript)
        {
            playerScript.ApplySettingsToPlayer();
        }

        if (controlButtonsScript)
        {
            controlButtonsScript.UpdateStyleChecker();
        }

        foreach(LRBoostSpriteSetter setter in lRBoostSpriteSetterScripts)
        {
            if(setter!=null){
                setter.ApplyRevise();
            }
        }

		if (playerCanvas) {
			playerCanvas.SetActive(true);

			if(inGameMenuMaster){
				inGameMenuMaster.SetActive(false);
			}
		}

		Time.timeScale = 1;
        Debug.Log("isSetTimeScale to 1");
    }

	public void ChangeToMenu(){
		if (isSetTimeScale) {
			Time.timeScale = 0;
		}

		if (inGameMenuMaster) {
			inGameMenuMaster.SetActive(true);

			if(playerCanvas){
				playerCanvas.SetActive(false);
			}
		}
	}

	public void ChangeToPlayWithDelay(float delay){
		StartCoroutine (ChangeToPlayCR(delay));
	}

	IEnumerator ChangeToPlayCR(float delay){
		float time = Time.realtimeSinceStartup;
		// Waits on the real-time clock rather than scaled time, so the delay still runs out while
		// the menu holds the time scale at 0.
		while (time + delay > Time.realtimeSinceStartup) {
			yield return null;
		}
		ChangeToPlay ();
	}

    void OnDestroy()
    {
        Time.timeScale = 1;
    }
}
