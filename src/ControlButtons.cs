/*
 * Shows only the playStyles entry whose index equals the saved playStyle and hides the others.
 * Start applies this once, and UpdateStyleChecker can be called again when the setting changes.
 * Nothing changes when there is no save data.
 */
using UnityEngine;

public class ControlButtons : MonoBehaviour {


	public GameObject[] playStyles;
	// Use this for initialization
	void Start () {
		UpdateStyleChecker();
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	public void UpdateStyleChecker()
	{
		SaveData data = GameParam.GetSaveData();
		if(data != null)
		{
			for(int i = 0;i < playStyles.Length;i++)
			{
				if(playStyles[i] != null)
				{
					if(i == data.playStyle)
					{
						playStyles[i].SetActive(true);
					}
					else
					{
						playStyles[i].SetActive(false);
					}
				}
			}
		}
	}
}
