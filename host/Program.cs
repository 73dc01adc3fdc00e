// The start: does Unity's part and no more. Builds and loads the scene (SOOMLA's example scene with `example`), then plays it from commands on standard input.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "example") GameScene.LoadExample();
		else GameScene.Load();
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			try { Command(line); }
			catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
		}
		return 0;
	}

	public static void Command(string line)
	{
		string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		switch (w[0])
		{
		case "tap": Touch(w, true); Touch(w, false); break;
		case "hold": Touch(w, true); break;
		case "release": Touch(w, false); break;
		case "click": Engine.Frame(); Click(w[1], w.Length > 2 ? w[2] : null); Engine.Frame(); break;
		case "key": Input.keyDown = Enum.Parse<KeyCode>(w[1], true); Engine.Frame(); Input.keyDown = KeyCode.None; break;
		case "wait": Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
		case "show": Console.Write(GameScene.Show()); break;
		default: Console.WriteLine("commands: tap X Y, hold X Y, release X Y, click Class.Method [argument], key NAME, wait SECONDS, show"); break;
		}
	}

	public static void Wait(float seconds)
	{
		for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0 && !Application.quitRequested; i--) Engine.Frame();
	}

	// a finger at pixel (X, Y), origin bottom-left: down or up, then a frame
	static void Touch(string[] w, bool down)
	{
		Gesture gesture = new Gesture { position = new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture)) };
		Input.mousePosition = gesture.position;
		EasyTouch.Touch(gesture, down);
		Engine.Frame();
	}

	// a UI button, pressed in one frame and let go in the next: the public method of the script on an active panel
	static void Click(string button, string argument)
	{
		string[] name = button.Split('.');
		Type type = typeof(BP_UIManager).Assembly.GetType(name[0]);
		Object script = type == null ? null : Object.FindObjectOfType(type);
		if (script == null) { Console.WriteLine("no active " + name[0]); return; }
		type.GetMethod(name[1]).Invoke(script, argument == null ? null : new object[] { argument });
	}
}
