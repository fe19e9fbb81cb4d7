/*
 * Checks that the effect and helper components advance with the engine's clock. It loads an empty
 * scene and builds each component with its settings. Then it runs 0.25 s and checks values
 * mid-way, and runs 0.85 s more, 1.1 s in all, before checking the end states.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests : GameTest
{
	/// <summary>
	/// Creates an object named name with a component T inside Engine.Build and lets the caller set
	/// it up there; the lambda writes c, so the component is returned after Build has run it.
	/// </summary>
	static T Make<T>(string name, System.Action<T> set = null) where T : Component
	{
		T c = null;
		Engine.Build(() => { c = Add<T>(name); set?.Invoke(c); });
		return c;
	}

	[Fact]
	public void EffectsAndHelpersRunOnTheEngineClock()
	{
		Engine.AddScene("Empty", () => { });
		Application.LoadLevel("Empty");
		Engine.Step();
		GameObject death = null;
		Engine.Build(() => { death = new GameObject("Death"); Engine.MakePrefab(death); });
		AutoDestroy timed = Make<AutoDestroy>("Timed", d => { d.lifeTime = 0.5f; d.deathPrefab = death; });
		AutoRotate spin = Make<AutoRotate>("Spin");
		AutoRotate3D spin3D = Make<AutoRotate3D>("Spin3D");
		AutoScale pulse = Make<AutoScale>("Pulse");
		EffectFire fire = Make<EffectFire>("Fire", f => f.gameObject.AddComponent<SpriteRenderer>());
		SpriteRenderer source = Make<SpriteRenderer>("Source");
		SpriteColorSync sync = Make<SpriteColorSync>("Sync", s => { s.gameObject.AddComponent<SpriteRenderer>(); s.baseSpriteRenderer = source; });
		ObjectGenerator generator = Make<ObjectGenerator>("Generator", g => { g.prefab = death; g.intervalTime = 0.25f; });
		Animator animator = Make<Animator>("Animated");
		Make<SetAnimatorBool>("SetBool", s => { s.mAnimator = animator; s.invokeTime = 0.5f; });
		Make<test>("Dump");
		source.color = Color.black;

		Engine.Run(0.25f);
		Assert.Equal(1.1f, pulse.transform.localScale.y, 3);
		Assert.True(fire.GetComponent<Renderer>().material.color.a < 1f);
		Assert.Equal(Color.black, sync.GetComponent<SpriteRenderer>().color);
		Engine.Run(0.85f);
		Assert.True(timed == null && fire == null);
		// Over 1.1 s the generator, at a 0.25 s interval, makes 4 clones of the prefab; the timed
		// object, dying at 0.5 s, makes 1 more.
		Assert.Equal(4 + 1, Object.FindObjectsOfType<GameObject>().Count(g => g.name == "Death(Clone)"));
		// After 1.1 s both rotators are expected to have turned 66 degrees, the 3D one measured by
		// the angle between its forward and world forward.
		Assert.Equal(66f, spin.transform.rotation.eulerAngles.z, 2);
		Assert.Equal(System.Math.Cos(66 * System.Math.PI / 180), Vector3.Dot(spin3D.transform.forward, Vector3.forward), 3);
		Assert.True(animator.GetBool("isShow"));
		Assert.Equal(1, log.ToString().Split('\n').Count(l => l.StartsWith("Time = ")));
	}
}
