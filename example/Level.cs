// The game's level 0, built in code as a scene would hold it: its objects, their components from
// src/ and their field values. No scene file is written.
using System;
using UnityEngine;

public static class Level {
	const float GROUND = 5000f, PAD = 10f, PAD_TOP = 3f;
	const int UI = 5, MINIMAP = 8;

	/// <summary>
	/// Registers the level, so Application.LoadLevel(0) builds it again, and builds it.
	/// </summary>
	public static void Load() {
		if(Engine.levels.Count == 0)
			Engine.levels.Add(Build);
		Engine.Load(0);
	}

	static Vector3 surface(float x) {
		return new Vector3(x, (float)Math.Sqrt(GROUND * GROUND - x * x) - GROUND, 0f);
	}

	static GameObject make(string name, Vector3 position, GameObject parent = null) {
		GameObject g = new GameObject(name);
		if(parent != null)
			g.transform.parent = parent.transform;
		g.transform.position = position;
		return g;
	}

	static SphereCollider ball(GameObject g, float radius) {
		SphereCollider c = g.AddComponent<SphereCollider>();
		c.radius = radius;
		return c;
	}

	static GameObject prefab(string name, int layer, params Type[] components) {
		GameObject g = make(name, Vector3.zero);
		g.layer = layer;
		foreach(Type t in components)
			g.AddComponent(t);
		return g;
	}

	static GameObject hidden(GameObject g) {
		g.SetActive(false);
		return g;
	}

	static Thruster thruster(GameObject owner, float force) {
		GameObject g = make("Thruster", owner.transform.position, owner);
		g.AddComponent<AudioSource>();
		g.AddComponent<ParticleEmitter>();
		make("ThrusterLight", owner.transform.position, g).AddComponent<Light>();
		Thruster t = g.AddComponent<Thruster>();
		t.lander = owner.GetComponent<Rigidbody>();
		t.thrusterForce = force;
		return t;
	}

	public static void Build() {
		GameObject label = prefab("MinimapLabel", MINIMAP, typeof(MinimapHud));
		make("Label", Vector3.zero, label).AddComponent<UILabel>();
		GameObject status = prefab("CityStatus", UI, typeof(UnitHUD), typeof(UISlider));
		make("PopulationLabel", Vector3.zero, status).AddComponent<UILabel>();
		GameObject info = prefab("PadInfo", UI, typeof(UnitHUD), typeof(UISlider));
		GameObject explosion = prefab("Explosion", 0), remains = prefab("Remains", 0), smoke = prefab("Smoke", 0);
		foreach(GameObject p in new[] { label, status, info, explosion, remains, smoke })
			Engine.Prefab(p);

		GameObject uiCamera = make("UICamera", Vector3.zero);
		uiCamera.AddComponent<Camera>().cullingMask = 1 << UI;
		uiCamera.AddComponent<UICamera>();
		uiCamera.AddComponent<UIAnchor>();
		make("MinimapCamera", new Vector3(0f, 100f, -200f)).AddComponent<Camera>();

		GameObject ground = make("Ground", new Vector3(0f, -GROUND, 0f));
		ground.layer = (int)Layers.PLANET_LEVEL_SURFACE;
		ball(ground, GROUND);
		Rigidbody planet = ground.AddComponent<Rigidbody>();
		planet.isKinematic = true;
		planet.mass = 50f;
		ground.AddComponent<GravityAttractor>().useLocalUp = true;

		Func<string, float, LandingPlatform.platformTypeEnum, LandingPlatform> pad = (name, x, type) => {
			GameObject g = make(name, surface(x) - new Vector3(0f, PAD - PAD_TOP, 0f));
			ball(g, PAD);
			LandingPlatform lp = g.AddComponent<LandingPlatform>();
			lp.platformType = type;
			lp.labelPrefab = label;
			return lp;
		};
		Func<string, float, CityHandler> city = (name, x) => {
			GameObject g = pad(name, x, LandingPlatform.platformTypeEnum.CITY).gameObject;
			CityHandler c = g.AddComponent<CityHandler>();
			c.labelPrefab = label;
			c.statusPrefab = status;
			c.explosionPrefab = explosion;
			c.remainsPrefab = remains;
			c.objectsToDestroy = new[] { make("House", surface(x - 6f)), make("House", surface(x - 9f)), make("House", surface(x - 12f)), g };
			foreach(GameObject part in c.objectsToDestroy)
				part.AddComponent<TimedDestruction>();
			return c;
		};
		pad("Factory", 0f, LandingPlatform.platformTypeEnum.FACTORY).uiInfoPrefab = info;
		pad("Home", -31f, LandingPlatform.platformTypeEnum.HOME);
		city("CityA", 31f);
		city("CityB", 111f);
		for(int i = 0; i < 3; i++)
			ball(make("Pine", surface(35f + 2f * i)), 0.5f);

		Vector3 start = surface(0f) + new Vector3(0f, PAD_TOP + 1f, 0f);
		GameObject lander = make("Lander", start);
		lander.transform.rotation = Quaternion.FromToRotation(Vector3.forward, Vector3.up);
		lander.AddComponent<Rigidbody>();
		ball(lander, 1f);
		lander.AddComponent<CollisionBroadcaster>();
		lander.AddComponent<GravityBody>();
		Lander l = lander.AddComponent<Lander>();
		l.loaderSound = lander.AddComponent<AudioSource>();
		l.mainThruster = thruster(lander, 10f);

		GameObject missile = make("Missile", start);
		missile.transform.rotation = lander.transform.rotation;
		missile.AddComponent<Rigidbody>().isKinematic = true;
		ball(missile, 0.3f).enabled = false;
		missile.AddComponent<Renderer>();
		missile.AddComponent<GravityBody>();
		l.rocketCollider = missile.AddComponent<ICBMCollider>();
		l.rocketCollider.lp = lander;
		l.rocketCollider.explosionPrefab = explosion;
		l.rocketCollider.smokePrefab = smoke;
		thruster(missile, 8f).isRocket = true;

		GameObject mainCamera = make("MainCamera", start + new Vector3(0f, 0f, -60f));
		mainCamera.AddComponent<Camera>();
		l.trackingCamera = mainCamera.AddComponent<TrackingCamera>();
		l.trackingCamera.currentTarget = lander;

		GameManager gm = make("GameManager", Vector3.zero).AddComponent<GameManager>();
		gm.backdrop = make("Backdrop", Vector3.zero, uiCamera);
		gm.introLabel = make("IntroLabel", Vector3.zero, uiCamera);
		gm.introLabel.AddComponent<UILabel>().text = "PRESS SPACE TO START";
		gm.controlsLabel = make("ControlsLabel", Vector3.zero, uiCamera).AddComponent<UILabel>();
		gm.controlsLabel.text = "UP: THRUST   LEFT/RIGHT: TURN   SPACE: MISSILE";
		gm.victoryLabel = hidden(make("VictoryLabel", Vector3.zero, uiCamera));
		gm.victoryLabel.AddComponent<UILabel>().text = "VICTORY";
		gm.houseSmoke = hidden(make("HouseSmoke", surface(40f)));
		gm.ObjectsToToggle = new[] { lander };
	}
}
