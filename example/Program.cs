// The start: does the engine's part and no more. It builds level 0 and plays a key script from
// standard input, a line at a time: "KEYS SECONDS", KEYS key names joined by '+' (up, left, right,
// space) or '-' for none, held for that many seconds at 50 frames a second. After each line it
// prints one status line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	static int frames = 0;

	public static void Main() {
		Level.Load();
		string line;
		while((line = Console.ReadLine()) != null)
			if(play(line))
				Console.WriteLine(status());
	}

	/// <summary>
	/// Runs the frames of one line of a key script; false for a line of another form.
	/// </summary>
	public static bool play(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(words.Length != 2)
			return false;
		string[] keys = words[0] == "-" ? new string[0] : words[0].Split('+');
		int count = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime);
		for(int i = 0; i < count; i++, frames++)
			Engine.Frame(keys);
		return true;
	}

	static string status() {
		GameManager gm = GameManager.Instance;
		Lander l = Lander.Instance;
		string s = string.Format(CultureInfo.InvariantCulture,
			"t={0:F2} {1} lander={2} {3} fuel={4:F1} rocket={5:F1} food={6:F1} money={7:F1} cities={8}",
			frames * Time.deltaTime, gm.gameOver ? "game-over" : gm.InGame ? "play" : "intro", l.transform.position,
			l.GetComponent<GravityBody>().isGrounded ? "grounded" : "flying",
			l.curFuel, l.curRocketFuel, l.curFood, l.money, l.CitiesRemaining);
		foreach(GameObject g in Engine.objects.ToList()) {
			LandingPlatform pad = g.GetComponent<LandingPlatform>();
			CityHandler city = g.GetComponent<CityHandler>();
			if(pad != null)
				s += string.Format(CultureInfo.InvariantCulture, " | {0} stock={1:F0}", g.name, pad.curFood);
			if(city != null)
				s += string.Format(CultureInfo.InvariantCulture, " \"{0}\" food={1:F2} label={2}",
					city.statusUIElement.transform.FindChild("PopulationLabel").GetComponent<UILabel>().text,
					city.statusUIElement.GetComponent<UISlider>().sliderValue, city.myLabel.activeSelf ? "shown" : "hidden");
		}
		return s + " | camera=" + l.trackingCamera.currentTarget.name;
	}
}
