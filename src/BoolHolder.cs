/*
 * Holds a pressed flag that down sets and up clears, for other code to poll.
 */
using UnityEngine;

public class BoolHolder : MonoBehaviour {

	[SerializeField]
	public bool isDown = false;

	public void down()
	{
		isDown = true;
	}

	public void up()
	{
		isDown = false;
	}
}
