/*
 * Stand-in for Unity's UnityEngine.SceneManagement namespace (not Unity's code). The scripts
 * import it but load scenes through Application.LoadLevel, so it holds no members.
 */
namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
