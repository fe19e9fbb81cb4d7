/*
 * Copies this scene's configured next level into GameParam when the scene starts.
 */
using UnityEngine;

public class GameParamSetter : MonoBehaviour {
	public string nextLevel=string.Empty;
	// Use this for initialization
	void Start () {
		GameParam.NextLevel=nextLevel;
	}
}
