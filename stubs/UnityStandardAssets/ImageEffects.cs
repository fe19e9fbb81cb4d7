/*
 * Stand-in for Unity's Standard Assets image effects (not their code): plain components that the
 * scripts switch on and off; nothing is drawn.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class MotionBlur : MonoBehaviour { }

	public class VignetteAndChromaticAberration : MonoBehaviour { }
}
