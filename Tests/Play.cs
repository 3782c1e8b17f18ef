using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is global, as in Unity: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as the Player does: its levels and typed commands on the stand-ins.
public abstract class Play {
	protected static void Start(string platform = "desktop", int width = 960) { Player.Start(platform, width, 640); }
	protected static void Run(params string[] lines) { foreach (string line in lines) Player.Run(line); }

	// Desktop plays at once; a phone picks its control first. 15 s covers the longest intro.
	protected static void Ride(string platform = "desktop", string control = "Motion", string wait = "15") {
		Start(platform);
		Run(platform == "desktop" ? "click btnMainPanel_Play_Clicked" : "click btnPlayPanel_" + control + "_Clicked", "wait 1", "wait " + wait);
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
	protected static string Text(string label) { return Get<UILabel>(label).text; }
	protected static Vector3 At(string name) { return Find(name).transform.position; }
	protected static void Place(float x, float z) { Find("_BikeController").transform.position = new Vector3(x, 0, z); }
	protected static string Clip() { return Get<Animation>(PlayerPrefs.GetInt("_kRiderCharacter") == 1 ? "Rider_Mike(Clone)" : "Rider_Alex(Clone)").current; }

	protected static string Output(params string[] lines) {
		StringWriter writer = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(writer);
		try { Run(lines); } finally { Console.SetOut(console); }
		return writer.ToString();
	}
}
