/*
 * The start: does the engine host's part. It registers the scenes, loads Menu, then reads one
 * command a line from standard input and runs frames between them (60 a second):
 *   wait SECONDS | press KEY | release KEY | mouse X Y | mouse up
 *   click OBJECT METHOD [ARG]   a UI button: SendMessage to the named active object
 *   show                        the loaded scene and each active Text as "object: text"
 * The end of input, or Application.Quit, ends it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Engine.Reset();
		Scenes.Register();
		Application.LoadLevel("Menu");
		Engine.Step();
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
		{
			string[] args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (args.Length == 0 || args[0].StartsWith("#")) continue;
			try { Run(args); }
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("? " + line + " (" + e.Message + ")");
			}
		}
	}

	static void Run(string[] args)
	{
		switch (args[0])
		{
			case "wait":
				Engine.Run(float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "press":
				Engine.Press(Enum.Parse<KeyCode>(args[1]));
				break;
			case "release":
				Engine.Release(Enum.Parse<KeyCode>(args[1]));
				break;
			case "mouse":
				if (args[1] == "up") Engine.MouseUp();
				else Engine.MouseDown(float.Parse(args[1]), float.Parse(args[2]));
				break;
			case "click":
				GameObject target = GameObject.Find(args[1]);
				if (target == null) Console.WriteLine("? no active object " + args[1]);
				else if (args.Length > 3) target.SendMessage(args[2], args[3]);
				else target.SendMessage(args[2]);
				Engine.Step();
				break;
			case "show":
				Console.WriteLine("[" + Application.loadedLevelName + "]");
				foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != string.Empty))
					Console.WriteLine(text.name + ": " + text.text.Replace("\n", " / "));
				break;
			default:
				Console.WriteLine("? unknown command " + args[0]);
				break;
		}
	}
}
