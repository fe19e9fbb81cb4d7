/*
 * Stand-in for the SocialConnector plug-in (not its code): the share sheet of the device is not
 * here, so Share logs what it was given.
 */
using UnityEngine;

public static class SocialConnector
{
	public static void Share(string text, string url, string textureUrl)
	{
		Debug.Log("Share: " + text.Replace("\n", "\\n") + " | " + url + " | " + textureUrl);
	}
}
