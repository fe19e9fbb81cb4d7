/*
 * Builds small layouts inside stage 1 with Engine.Build and the Scenes helpers, then runs frames
 * and checks world objects. These cover bomb waves and the laser attachment, force fields, plates
 * and elevators, enemies, a spawner and the boss, a fixed laser, the camera and its helpers, and
 * the thumbnail capture. Stage holds the rocket still at the origin, so distances in each layout
 * are measured from there. Beam builds the child hierarchy that both laser kinds share.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
	/// <summary>
	/// Found again on every use instead of being held across frames.
	/// </summary>
	static Player player => Object.FindObjectOfType<Player>();
	static Rigidbody2D Body => player.GetComponent<Rigidbody2D>();
	static CircleCollider2D Circle(Component c, float r, bool trigger) => Scenes.Circle(c.gameObject, r, trigger);

	/// <summary>A stage with the rocket held still at the origin.</summary>
	static void Stage()
	{
		StartAt("1");
		// Zero gravity and a kinematic body keep the rocket at the origin, so any change comes
		// from the objects under test.
		Body.gravityScale = 0f;
		Body.isKinematic = true;
	}

	/// <summary>A beam's parts as the editor lays them out: root, body (its collider spans the beam) and impact effect.</summary>
	static T Beam<T>(GameObject beam, System.Type bodyScript, float x, float y) where T : Component
	{
		// Later checks find the children by these names. The body sits on the IgnoreRaycast layer,
		// and its trigger circle is offset 0.5 along x.
		beam.transform.localPosition = new Vector3(x, y, 0f);
		Scenes.Obj("TamaLazerRoot", beam.transform).AddComponent<SpriteRenderer>();
		GameObject body = Scenes.Obj("TamaLazerBody", beam.transform);
		body.layer = Scenes.IgnoreRaycast;
		body.AddComponent<SpriteRenderer>();
		body.AddComponent(bodyScript);
		body.AddComponent<Rigidbody2D>().isKinematic = true;
		Scenes.Circle(body, 0.5f, true).offset = new Vector2(0.5f, 0f);
		Scenes.Obj("EffectExp", beam.transform).AddComponent<SpriteRenderer>();
		T script = beam.AddComponent<T>();
		// lazerBodySprite is set by reflection because T varies. The 64-wide rect is the width
		// that the body scale is measured against, as in 5 * 100 / 64 below.
		typeof(T).GetField("lazerBodySprite").SetValue(script, new Sprite { rect = new Rect(0f, 0f, 64f, 16f) });
		return script;
	}

	[Fact]
	public void BombWaveAndLaserAttachment()
	{
		Stage();
		Spike target = null, near = null;
		Engine.Build(() =>
		{
			// The wave has a radius-5 trigger and lives 0.3 s, so from the bomb at the origin it
			// breaks the spike at x = -3 but not the one at x = 8.
			GameObject wave = Scenes.Prefab("BombWave");
			wave.AddComponent<BombMainWave>();
			wave.AddComponent<Rigidbody2D>().isKinematic = true;
			wave.AddComponent<AutoDestroy>().lifeTime = 0.3f;
			Scenes.Circle(wave, 5f, true);
			Item bomb = Scenes.Add<Item>("Bomb");
			bomb.effectivePrefab = wave;
			Circle(bomb, 0.5f, true);

			GameObject attach = Scenes.Prefab("LazerAttachment");
			attach.AddComponent<ObjectSticker>();
			LazerAttachment la = attach.AddComponent<LazerAttachment>();
			// With charge and launch times of 0.5 s, the beam has not launched 0.4 s after the
			// rocket moves, but has by 0.6 s.
			la.chargeTime = la.launchTime = 0.5f;
			la.lazerGameObject = Scenes.Obj("PlayerLazer", attach.transform);
			// The mask leaves out IgnoreRaycast, the layer that Beam puts the body on.
			Beam<PlayerLazer>(la.lazerGameObject, typeof(PlayerLazerBody), 0f, 0f).layerMask = ~(1 << Scenes.IgnoreRaycast);
			Item laser = Scenes.Add<Item>("LaserItem", null, 0f, 4f);
			laser.item = Item.ITEM.LAZER_ATTACHMENT;
			laser.effectivePrefab = attach;
			Circle(laser, 0.5f, true);

			near = Scenes.Add<Spike>("NearSpike", null, -3f, 0f);
			target = Scenes.Add<Spike>("FarSpike", null, 8f, 0.5f);
			// The wall is not breakable, so the impact effect is expected near (11.5, 0.5), half a
			// unit before the wall's centre at x = 12.
			Spike wall = Scenes.Add<Spike>("Wall", null, 12f, 0.5f);
			wall.isBreakable = false;
			Circle(near, 0.5f, false);
			Circle(target, 0.5f, false);
			Circle(wall, 0.5f, false);
			// This Coin lies within the wave's reach and adds exactly one coin.
			Circle(Scenes.Add<Coin>("CoinBlock", null, 0f, -1f), 0.5f, false);
		});
		Engine.Run(0.1f);
		Assert.True(near == null && target != null, "the wave breaks spikes within its reach");
		Assert.Null(Named("Bomb"));
		Assert.Equal(1, GameParam.PlayerInfo.coin);
		LazerAttachment attachment = The<LazerAttachment>();
		// Picking up the attachment sticks it to the rocket, so it then follows the rocket's
		// position.
		Assert.Same(player.gameObject, attachment.GetComponent<ObjectSticker>().stickerObject);

		player.transform.position = new Vector3(0f, 0.5f, 0f);
		Engine.Run(0.4f);
		Assert.Equal(player.transform.position, attachment.transform.position);
		Assert.False(attachment.isLaunch);
		Engine.Run(0.2f);
		Assert.True(attachment.isLaunch);
		Assert.True(target == null, "the beam breaks the breakable spike");
		Assert.True(Vector3.Distance(new Vector3(11.5f, 0.5f, 0f), Named("EffectExp").transform.position) < 0.2f);
		// Clearing the sprite checks that the running beam logs no error. After 0.5 s more it has
		// stopped.
		attachment.GetComponentInChildren<PlayerLazer>().lazerBodySprite = null;
		Engine.Step();
		Assert.Empty(Engine.Errors);
		Engine.Run(0.5f);
		Assert.False(attachment.isLaunch);

		// Destroying the rocket also removes the attachment stuck to it by the next frame.
		player.DestroyRocket();
		Engine.Step();
		Assert.True(attachment == null);
	}

	[Fact]
	public void FieldsPlatesAndElevators()
	{
		Stage();
		// This test needs a movable body so that the field and the plate can push it.
		Body.isKinematic = false;
		AutoRotate rotator = null;
		ForcePlate plate = null;
		GameObject swing = null, lift = null;
		SwitchElevate button = null;
		Engine.Build(() =>
		{
			ForceField field = Scenes.Add<ForceField>("Field", null, 0f, 3f);
			field.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
			Circle(field, 0.5f, true);
			// The radius-0.5 circle scaled by 8 reaches 4 units, which covers the rocket 3 units
			// below the field's centre.
			field.transform.localScale = new Vector3(8f, 8f, 1f);
			field.rotate = rotator = field.gameObject.AddComponent<AutoRotate>();

			plate = Scenes.Add<ForcePlate>("Plate", null, 20f, 0f);
			Circle(plate, 1f, true);
			plate.force = 20f;
			plate.forcePlateRenderer = plate.gameObject.AddComponent<SpriteRenderer>();

			Elevate elevate = Scenes.Add<Elevate>("Elevate");
			elevate.pos0 = Scenes.Obj("Low", null, 0f, -20f).transform;
			elevate.pos1 = Scenes.Obj("High", null, 0f, -10f).transform;
			elevate.elevateObj = swing = Scenes.Obj("Swing");

			button = Scenes.Add<SwitchElevate>("Switch", null, -20f, 0f);
			Circle(button, 1f, true);
			button.pos0 = elevate.pos0;
			button.pos1 = elevate.pos1;
			button.elevateObj = lift = Scenes.Obj("Lift");
			button.rotParams = new[] { Scenes.Add<RotParam>("Rot") };
			button.sizeParams = new[] { Scenes.Add<SizeParam>("Size") };
			button.pPosScale = 0f;
		});
		Engine.Run(0.5f);
		Assert.True(Body.velocity.y > 0f, "the field pulls toward its centre");
		// The swing is expected at y = -20 + 5 (sin t + 1). At t = 0.5 that is -20 + 5 * 1.479,
		// about -12.6.
		Assert.Equal(-20f + 5f * (Mathf.Sin(0.5f) + 1f), swing.transform.position.y, 1);
		// While the rocket is in the field the rotator spins at 2 each frame. Once the rocket
		// leaves, it drops to 1.
		for (int i = 0; i < 6; i++) { Engine.Step(); Assert.Equal(2f, rotator.RotSpd); }

		player.transform.position = new Vector3(20f, 0f, 0f);
		Body.velocity = new Vector2(3f, 0f);
		// The plate's texture offset is read first, so the check shows it scrolling while the
		// rocket is on the plate.
		Vector2 offset = plate.forcePlateRenderer.material.mainTextureOffset;
		Engine.Run(0.2f);
		Assert.Equal(1f, rotator.RotSpd);
		Assert.True(Body.velocity.y > 2f && Body.velocity.x < 3f, "the plate pushes along its up and damps sideways");
		Assert.NotEqual(offset, plate.forcePlateRenderer.material.mainTextureOffset);

		player.transform.position = new Vector3(-20f, 0f, 0f);
		Body.isKinematic = true;
		Body.velocity = Vector2.zero;
		// After a second on the switch, the lift is between -16 and -14 and the size and rotation
		// params reach 0.5 and 180. After 1.1 s off it, the lift is back at -20.
		Engine.Run(1f);
		Assert.True(button.isPlayerOn);
		Assert.True(lift.transform.position.y > -16f && lift.transform.position.y < -14f);
		Assert.Equal(0.5f, Named("Size").transform.localScale.x, 1);
		Assert.Equal(180f, Named("Rot").transform.rotation.eulerAngles.z, 0);
		player.transform.position = Vector3.zero;
		Engine.Run(1.1f);
		Assert.False(button.isPlayerOn);
		Assert.Equal(-20f, lift.transform.position.y, 1);
	}

	[Fact]
	public void EnemiesChaseSpawnIntoFreeSlotsAndTheBossFollows()
	{
		Stage();
		Enemy enemy = null;
		EnemyBase spawner = null;
		Boss boss = null;
		Engine.Build(() =>
		{
			// The enemy at x = 5 with speed 1 should move one unit toward the rocket in a second,
			// and its eye shifts 0.3 toward it.
			enemy = Scenes.Add<Enemy>("Enemy", null, 5f, 0f);
			enemy.enemySpd = 1f;
			enemy.eyeObject = Scenes.Obj("Eye", enemy.transform);
			spawner = Scenes.Add<EnemyBase>("EnemyBase", null, 30f, 0f);
			spawner.enemyPrefab = Scenes.Prefab("Spawned");
			// With a cap of two, the spawner fills both slots. When one is destroyed it fills the
			// freed slot within 0.2 s, so the count is two again.
			spawner.maxEnemyNum = 2;
			spawner.generateEnergy = 1f;
			spawner.generateEnergyRegen = 10f;
			// The boss should follow the rocket down from y = 10 but keep x = -30.
			boss = Scenes.Add<Boss>("Boss", null, -30f, 10f);
			boss.enemySpd = 5f;
			boss.bossBase = Scenes.Obj("BossBase", null, -30f, 20f);
		});
		Engine.Run(1f);
		Assert.Equal(4f, enemy.transform.position.x, 1);
		Assert.Equal(-0.3f, enemy.eyeObject.transform.localPosition.x, 2);
		Assert.Equal(2, Object.FindObjectsOfType<GameObject>().Count(g => g.name == "Spawned(Clone)"));
		Object.Destroy(spawner.enemys[0]);
		Engine.Run(0.2f);
		Assert.Equal(2, Object.FindObjectsOfType<GameObject>().Count(g => g.name == "Spawned(Clone)"));
		Assert.True(boss.transform.position.y < 9f && boss.transform.position.x == -30f, "the boss follows in height only");

		float y = boss.transform.position.y;
		GameObject beam = null;
		Engine.Build(() =>
		{
			// A PlayerLazerBody trigger placed on the boss sinks it more than 2 units in 0.1 s.
			beam = Scenes.Obj("Beam", null, -30f, y);
			beam.AddComponent<PlayerLazerBody>();
			beam.AddComponent<Rigidbody2D>().isKinematic = true;
			Scenes.Circle(beam, 1f, true);
			Circle(boss, 1f, false);
		});
		Engine.Run(0.1f);
		Assert.True(boss.transform.position.y < y - 2f, "laser damage sinks the boss");
		Object.Destroy(beam);
		// With the rocket inactive, the boss returns to its base height of 20 in one step.
		player.gameObject.SetActive(false);
		Engine.Step();
		Assert.Equal(20f, boss.transform.position.y);
	}

	[Fact]
	public void LaserStopsAtTheNearestHitAndDestroysTheRocket()
	{
		Stage();
		Lazer lazer = null;
		Engine.Build(() =>
		{
			GameObject beam = Scenes.Obj("Lazer");
			// The laser at x = -10 is turned 90 degrees to point along +y, toward the objects
			// stacked above it.
			lazer = Beam<Lazer>(beam, typeof(LazerBody), -10f, 0f);
			lazer.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
			// Something touching the start at y = 0.1, a BlackHole-tagged trigger at y = 3 and a
			// wall of radius 1 at y = 6 sit in the beam's path. The impact lands at y = 5, the
			// wall's near edge.
			Circle(Scenes.Add<SpriteRenderer>("Touching", null, -10f, 0.1f), 0.2f, false);
			GameObject hole = Scenes.Obj("BlackHole", null, -10f, 3f);
			hole.tag = "BlackHole";
			Scenes.Circle(hole, 0.5f, true);
			Circle(Scenes.Add<SpriteRenderer>("Wall", null, -10f, 6f), 1f, false);
		});
		Engine.Step();
		Engine.Step();
		GameObject impact = lazer.transform.Find("EffectExp").gameObject;
		Assert.True(impact.activeSelf);
		Assert.True(Vector3.Distance(new Vector3(-10f, 5f, 0f), impact.transform.position) < 0.01f);
		// The body's x scale is the beam length times 100 over the sprite width: 5 * 100 / 64 =
		// 7.8125.
		Assert.Equal(5f * 100f / 64f, lazer.transform.Find("TamaLazerBody").localScale.x, 2);

		Player rocket = player;
		lazer.lazerBodySprite = null;
		// At y = 1.5 the rocket stands in the beam, which destroys it and counts a death even with
		// the sprite cleared.
		rocket.transform.position = new Vector3(-10f, 1.5f, 0f);
		Engine.Run(0.1f);
		Assert.False(rocket.gameObject.activeSelf);
		Assert.Equal(1, GameParam.GetSaveData().deathNum);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CameraFollowsWidensShakesAndTheHelpersTrack()
	{
		StartAt("1");
		Camera cam = Camera.main;
		TraceCamera trace = The<TraceCamera>();
		// The camera starts at y = 12 and is still there after 0.45 s. After 1.5 s in all it has
		// followed below 9.
		Assert.Equal(new Vector3(0f, 12f, -10f), trace.pos);
		Engine.Run(0.45f);
		Assert.Equal(new Vector3(0f, 12f, -10f), trace.transform.position);
		Engine.Run(1.05f);
		Assert.True(trace.transform.position.y < 9f, "the spring follows the rocket from the goal");
		// The viewport bottom is expected at 50 / 360 * 720 / 1280, about 0.078.
		Assert.Equal(50f / 360f * 720f / 1280f, cam.rect.yMin, 3);
		Vector2 offset = The<bgScroller>().GetComponent<Renderer>().material.mainTextureOffset;
		Assert.NotEqual(0f, offset.y);

		Rader rader = The<Rader>();
		// The Rader sits on the rocket and is mostly opaque at the start. With the rocket held at
		// y = 9 it fades below 0.2 within half a second.
		Assert.Equal(player.transform.position, rader.transform.position);
		Assert.True(rader.GetComponent<SpriteRenderer>().color.a > 0.7f);
		Body.isKinematic = true;
		Body.velocity = Vector2.zero;
		player.transform.position = new Vector3(0f, 9f, 0f);
		Engine.Run(0.5f);
		Assert.True(rader.GetComponent<SpriteRenderer>().color.a < 0.2f, "the arrow fades near the goal");

		// The wide view reaches size 15, centred at y = 6. After switching back, ReculCameraSize
		// with (9, 5) followed by a forced wide view gives size 10 in one step.
		trace.SwitchWideView();
		Engine.Run(1f);
		Assert.Equal(15f, cam.orthographicSize, 2);
		Assert.Equal(6f, trace.transform.position.y, 2);
		trace.SwitchWideView();
		Engine.Run(1f);
		trace.ReculCameraSize(new Vector2(9f, 5f));
		trace.ForeceSwitchWideView();
		Engine.Step();
		Assert.Equal(10f, cam.orthographicSize);

		ezPhysics shake = cam.GetComponent<ezPhysics>();
		ezPhysics placed = null;
		// Placed at local x = 1 under a rig at x = 5, the object sits at world x = 6. With
		// considerTransform it settles back there after shaking.
		Engine.Build(() => (placed = Scenes.Add<ezPhysics>("Placed", Scenes.Obj("Rig", null, 5f, 0f).transform, 1f, 0f)).considerTransform = true);
		// Shaking must push the camera's offset past 0.1 within 120 steps, and 15 s later it must
		// be below a tenth of that peak.
		Add<AddShaker>("Shaker").shakePower = 3f;
		Engine.Step();
		Assert.Equal(new Vector3(6f, 0f, 0f), placed.transform.position);
		placed.addShake();
		float peak = 0f;
		for (int i = 0; i < 120; i++) { Engine.Step(); peak = Mathf.Max(peak, shake.pos.magnitude); }
		Assert.True(peak > 0.1f);
		Engine.Run(15f);
		Assert.True(shake.pos.magnitude < peak / 10f, "the shake settles");
		Assert.True(Vector3.Distance(new Vector3(6f, 0f, 0f), placed.transform.position) < 0.1f, "it settles where it was placed");
	}

	[Fact]
	public void EveryStageGetsAThumbnail()
	{
		string folder = Path.Combine(Application.dataPath, "Resources", "Capture");
		StartAt("Menu");
		// One second is taken off the start time to allow for file times with coarse resolution.
		System.DateTime start = System.DateTime.Now.AddSeconds(-1);
		Click("AllStageCapture", "CaptureAllScene");
		Engine.Run(3f);
		foreach (string stage in new[] { "1", "2", "3" })
		{
			string file = Path.Combine(folder, stage + ".png");
			Assert.True(File.GetLastWriteTime(file) > start);
			Sprite thumb = Resources.Load<Sprite>("Capture/" + stage);
			// Each capture loads as a 256 by 256 sprite, and the capture run leaves scene 3
			// loaded.
			Assert.Equal((256f, 256f), (thumb.rect.width, thumb.rect.height));
		}
		Assert.Equal("3", Application.loadedLevelName);
	}
}
