/*
 * Drives the game through scripted input lines and checks its state through static instances and
 * scene lookups, with xUnit facts. Game.play passes each line to Program.play in order, and each
 * line pairs a key name (keys joined by "+", or "-" for none) with a length of play. Most tests
 * first rebuild the scene with Level.Load, either directly or through Game.start. PlayTests follow
 * whole flights, while RuleTests set fields by hand and call single methods to pin down one rule
 * each.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Playing the level as the start builds it, with keys.
public static class Game {
	public static void play(params string[] lines) {
		foreach(string line in lines)
			Program.play(line);
	}

	// Starts play and loads food on the FACTORY pad.
	public static void start() {
		Level.Load();
		// "space 0.1" leaves the intro, and the idle "- 1" that follows gives the pad the time
		// that FactoryLoadsFoodUpToCapacity shows it needs to fill the lander to maxFood.
		play("space 0.1", "- 1");
	}
}

// Each test starts with one frame with no keys, so keys that the test before held are not still down.
public abstract class GameTest {
	protected GameTest() {
		Engine.Frame();
	}
}

public class PlayTests : GameTest {
	/// <summary>
	/// Route from the start pad to CityA: climb, drift right, climb, correct left, then idle to
	/// settle on its pad. CitySellsFoodForMoney and MissileWrecksTheCityItLandsOnAndControlReturns
	/// both rely on it ending landed there.
	/// </summary>
	static readonly string[] toCityA = { "up 1", "up+right 0.5", "up 1", "left 0.5", "- 7" };

	static CityHandler city(string name) {
		GameObject g = GameObject.Find(name);
		// Gives null once the object is gone, so tests can check that a city was destroyed.
		return g == null ? null : g.GetComponent<CityHandler>();
	}

	[Fact]
	public void SpaceStartsPlay() {
		Level.Load();
		Game.play("- 1");
		// Even after a second of play without space, the game stays out of play and the lander
		// stays hidden.
		Assert.False(GameManager.Instance.InGame);
		Assert.False(Lander.Instance.gameObject.activeSelf);
		Game.play("space 0.1");
		Assert.True(GameManager.Instance.InGame);
		Assert.True(Lander.Instance.gameObject.activeSelf);
		Assert.False(GameManager.Instance.introLabel.activeSelf);
	}

	[Fact]
	public void UpBurnsFuelAndLiftsTheLanderThatComesBackToRest() {
		Game.start();
		float ground = Lander.Instance.transform.position.y;
		Game.play("up 1");
		Assert.True(Lander.Instance.transform.position.y > ground + 2f);
		// At precision 0 the fuel only has to round to 90 after one unit of thrust from a fresh
		// start.
		Assert.Equal(90f, Lander.Instance.curFuel, 0);
		Game.play("- 5");
		Assert.Equal(ground, Lander.Instance.transform.position.y, 1);
		Assert.True(Lander.Instance.GetComponent<GravityBody>().isGrounded);
	}

	[Fact]
	public void FactoryLoadsFoodUpToCapacity() {
		Level.Load();
		Game.play("space 0.1");
		// The short space press already starts loading, leaving food above zero but not over 50;
		// one more idle unit fills it.
		Assert.InRange(Lander.Instance.curFood, 1f, 50f);
		Game.play("- 1");
		Assert.Equal(Lander.Instance.maxFood, Lander.Instance.curFood);
	}

	[Fact]
	public void CitySellsFoodForMoney() {
		Game.start();
		float money = Lander.Instance.money;
		Game.play(toCityA);
		Assert.True(GameObject.Find("CityA").GetComponent<LandingPlatform>().isLoading);
		// Selling leaves at most 3 food and adds over 95 money.
		Assert.True(Lander.Instance.curFood <= 3f);
		Assert.True(Lander.Instance.money > money + 95f);
	}

	[Fact]
	public void HomeRefuels() {
		Game.start();
		// The CityA route mirrored to the left, stopped before the idle that lands on Home, so
		// fuel is seen spent before the refuel.
		Game.play("up 1", "up+left 0.5", "up 1", "right 0.5");
		Assert.True(Lander.Instance.curFuel < Lander.Instance.maxFuel);
		Game.play("- 7");
		Assert.True(GameObject.Find("Home").GetComponent<LandingPlatform>().isLoading);
		Assert.Equal(Lander.Instance.maxFuel, Lander.Instance.curFuel);
	}

	[Fact]
	public void CityGrowsWhileFedAndShrinksAndShowsItsLabelWhenStarved() {
		Level.Load();
		CityHandler c = city("CityA");
		Game.play("- 10");
		Assert.True(c.getPopulation() > 11f);
		// The label still reads 11M while getPopulation is already above 11.
		Assert.Equal("POPULATION: 11M", c.statusUIElement.transform.FindChild("PopulationLabel").GetComponent<UILabel>().text);
		Assert.False(c.myLabel.activeSelf);
		// A long wait with no deliveries shows myLabel; the population read here is the baseline
		// that the next 10 units must lower.
		Game.play("- 300");
		float starved = c.getPopulation();
		Assert.True(c.myLabel.activeSelf);
		Game.play("- 10");
		Assert.True(c.getPopulation() < starved);
	}

	[Fact]
	public void MissileWrecksTheCityItLandsOnAndControlReturns() {
		Game.start();
		Game.play(toCityA);
		// Once landed on CityA, "right 1" and space launch the missile, and the camera follows it.
		Game.play("right 1", "space 0.1");
		Assert.Equal("Missile", Lander.Instance.trackingCamera.currentTarget.name);
		Game.play("- 4");
		Assert.Null(city("CityA"));
		Assert.NotNull(city("CityB"));
		Assert.Null(GameObject.Find("Pine"));
		Assert.NotNull(GameObject.Find("Smoke(Clone)"));
		Assert.Equal(1, Lander.Instance.CitiesRemaining);
		Game.play("- 8");
		Assert.Equal("Lander", Lander.Instance.trackingCamera.currentTarget.name);
		float fuel = Lander.Instance.curFuel;
		Game.play("up 0.5");
		Assert.True(Lander.Instance.curFuel < fuel);
	}

	[Fact]
	public void LastCityGoneShowsVictoryAndSpaceAfterTheWaitBuildsTheLevelAgain() {
		Game.start();
		GameManager first = GameManager.Instance;
		city("CityA").destroyCity();
		city("CityB").destroyCity();
		Game.play("- 2");
		Assert.True(first.gameOver);
		Assert.True(first.victoryLabel.activeSelf);
		Assert.False(Lander.Instance.gameObject.activeSelf);
		// Space pressed within a unit of victory does not rebuild: GameManager stays the same
		// instance.
		Game.play("space 0.1", "- 1");
		Assert.Same(first, GameManager.Instance);
		// After three more units, space builds a new GameManager that starts outside play, and a
		// short frame later both cities count again.
		Game.play("- 3", "space 0.1");
		Assert.NotSame(first, GameManager.Instance);
		Assert.False(GameManager.Instance.InGame);
		Game.play("- 0.1");
		Assert.Equal(2, Lander.Instance.CitiesRemaining);
	}
}

// The rules that play rests on.
public class RuleTests : GameTest {
	[Fact]
	public void CityCapsFoodAndFloorsPopulation() {
		Level.Load();
		CityHandler c = GameObject.Find("CityA").GetComponent<CityHandler>();
		Game.play("- 0.1");
		// The first 900 is taken and the next 300 refused.
		Assert.True(c.addFood(900f));
		Assert.False(c.addFood(300f));
		Game.play("- 0.1");
		Assert.Equal(0.95f, c.statusUIElement.GetComponent<UISlider>().sliderValue, 2);
		// Killing more than the population floors it at zero, and the label shows on the next
		// frame.
		c.killPopulation(1000f);
		Assert.Equal(0f, c.getPopulation());
		Game.play("- 0.1");
		Assert.True(c.myLabel.activeSelf);
	}

	[Fact]
	public void FactoryGivesBackWhatTheLanderHasNoRoomFor() {
		Level.Load();
		LandingPlatform factory = GameObject.Find("Factory").GetComponent<LandingPlatform>();
		Game.play("- 0.1");
		// Factory holds 100 and the lander is one short of maxFood, so one 0.02 tick moves exactly
		// 1: lander at maxFood, factory at 99.
		factory.curFood = 100f;
		factory.isLoading = true;
		Lander.Instance.curFood = Lander.Instance.maxFood - 1f;
		factory.tickLander(0.02f);
		Assert.Equal(Lander.Instance.maxFood, Lander.Instance.curFood);
		Assert.Equal(99f, factory.curFood, 3);
	}

	[Fact]
	public void NoFuelNoThrustAndNoRocketFuelNoLaunch() {
		Game.start();
		float ground = Lander.Instance.transform.position.y;
		Lander.Instance.curFuel = 0f;
		Lander.Instance.curRocketFuel = 0f;
		Game.play("up 1", "space 0.1");
		Assert.Equal(ground, Lander.Instance.transform.position.y, 2);
		// With both fuels at zero, thrust neither lifts nor emits and space launches nothing, so
		// the camera stays on the Lander.
		Assert.False(Lander.Instance.mainThruster.particleEmitter.emit);
		Assert.False(Lander.Instance.isDetonating);
		Assert.Equal("Lander", Lander.Instance.trackingCamera.currentTarget.name);
	}

	[Fact]
	public void MissileIgnoresTheLanderItLeavesAndDetonatesOnItsNextTouch() {
		Game.start();
		ICBMCollider missile = Lander.Instance.rocketCollider;
		Collision lander = new Collision { gameObject = Lander.Instance.gameObject };
		// The missile starts touching the lander; neither this touch nor a new one after it leaves
		// sets detonating, while touching Ground does.
		missile.OnCollisionEnter(lander);
		Assert.False(missile.detonating);
		missile.OnCollisionExit(lander);
		missile.OnCollisionEnter(lander);
		Assert.False(missile.detonating);
		missile.OnCollisionEnter(new Collision { gameObject = GameObject.Find("Ground") });
		Assert.True(missile.detonating);
	}

	[Fact]
	public void RepulsorPushesAwayAndGroundedBodyFeelsNoPull() {
		Game.start();
		GravityBody body = Lander.Instance.GetComponent<GravityBody>();
		Game.play("up 0.5", "- 0.1");
		// Zeroing velocity leaves gravity or the repulsor as the only cause of any height change.
		Lander.Instance.rigidbody.velocity = Vector3.zero;
		float height = Lander.Instance.transform.position.y;
		body.isGrounded = true;
		Game.play("- 1");
		Assert.Equal(height, Lander.Instance.transform.position.y, 3);
		body.isGrounded = false;
		GameObject.Find("Ground").GetComponent<GravityAttractor>().isRepulsor = true;
		Game.play("- 1");
		Assert.True(Lander.Instance.transform.position.y > height + 1f);
	}

	[Fact]
	public void DestroyCityStopsAtAPartWithNoTimedDestruction() {
		Level.Load();
		CityHandler c = GameObject.Find("CityA").GetComponent<CityHandler>();
		GameObject[] parts = c.objectsToDestroy;
		// Rubble, second in the list, has no TimedDestruction: destroyCity starts the first part's
		// timer and stops there, so parts[1] never runs and CityA survives three units.
		c.objectsToDestroy = new[] { parts[0], new GameObject("Rubble"), parts[1], parts[3] };
		c.destroyCity();
		Assert.True(parts[0].GetComponent<TimedDestruction>().isRunning);
		Assert.False(parts[1].GetComponent<TimedDestruction>().isRunning);
		Game.play("- 3");
		Assert.NotNull(GameObject.Find("CityA"));
	}
}
