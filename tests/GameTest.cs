using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test afresh: a new engine, the game's statics as at launch, the console captured
/// and persistentDataPath pointed at a new temporary folder.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;
	static readonly (FieldInfo, object)[] launchValues = typeof(Player).Assembly.GetTypes()
		.Where(t => !t.IsGenericTypeDefinition && !t.IsDefined(typeof(CompilerGeneratedAttribute)))
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataDir);
		Engine.Reset();
		foreach (var (field, value) in launchValues) field.SetValue(null, value);
		Console.SetOut(log);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Assert.Empty(Engine.Errors);
		if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
	}

	protected static T Add<T>(string name) where T : Component => Scenes.Add<T>(name);
	protected static GameObject Named(string name) => UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name);

	/// <summary>Registers the example's scenes, loads one and runs the frame that starts it.</summary>
	protected static void StartAt(string scene)
	{
		Scenes.Register();
		Application.LoadLevel(scene);
		Engine.Step();
		Engine.Step();
	}

	/// <summary>A UI button: SendMessage to the named active object, then a frame.</summary>
	protected static void Click(string name, string method, object arg = null)
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, "no active " + name);
		if (arg == null) go.SendMessage(method); else go.SendMessage(method, arg);
		Engine.Step();
	}

	protected static T The<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
	protected static string TextOf(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
	protected static bool Active(string name) => GameObject.Find(name) != null;
}
