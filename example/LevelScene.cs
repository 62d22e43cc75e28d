using UnityEngine;

/// <summary>
/// A level's own scene (one per manifest "file"), which LevelManager adds to Game: the world's
/// environment, the terrain, the platform with its four thrusters and crate sensor, the crate with
/// its straps, pieces and stars, the goal island with its lantern, a "Level" rock, and on some
/// levels TNT on a fuse (even level numbers) and a steam vent (every third level: switched by its
/// trigger, or by its timer on every sixth). It also sets the references that Game's scripts hold
/// to these objects, as one scene would hold them; a level opened on its own (the editor) gets the
/// level editor's reload keys and exit button instead.
/// </summary>
public static class LevelScene {
	public const int Worlds = 6;

	public static void Build(int level) {
		int number = level + 1;
		Environment();

		GameObject terrain = Make.Object("Terrain", null);
		terrain.tag = "Terrain";
		terrain.transform.position = new Vector3(0f, -30f, 0f);
		Terrain terrainScript = terrain.AddComponent<Terrain>();
		terrainScript.highMesh = new Mesh { name = "Terrain High" };
		terrainScript.lowMesh = new Mesh { name = "Terrain Low" };
		terrain.AddComponent<MeshFilter>();
		terrain.AddComponent<MeshCollider>();
		GameObject.Find("/Environment").GetComponent<Environment>().terrain = terrain.GetComponent<MeshFilter>();

		GameObject platform = Body("Platform", null, Vector3.zero, new Vector3(8f, 1f, 4f));
		Platform platformScript = platform.AddComponent<Platform>();
		platform.AddComponent<Fixed2D>();
		platform.AddComponent<HangTen>();
		Thruster(Box("ThrusterLeftBackShape", platform, new Vector3(-3.5f, -1f, 1f)),
			Box("ThrusterLeftFrontShape", platform, new Vector3(-3.5f, -1f, -1f)));
		Thruster(Box("ThrusterRightBackShape", platform, new Vector3(3.5f, -1f, 1f)),
			Box("ThrusterRightFrontShape", platform, new Vector3(3.5f, -1f, -1f)));
		GameObject sensor = Box("CrateSensor", platform, new Vector3(0f, 2f, 0f));
		CrateSensor crateSensor = sensor.AddComponent<CrateSensor>();

		GameObject crate = Body("Crate", null, new Vector3(0f, 2f, 0f), new Vector3(2f, 2f, 2f));
		crate.AddComponent<AudioSource>();
		crate.AddComponent<FixedJoint>().connectedBody = platform.GetComponent<Rigidbody>();
		crate.AddComponent<Fixed2D>();
		crate.AddComponent<Attraction>().pullTarget = sensor.transform;
		Crate crateScript = crate.AddComponent<Crate>();
		crateScript.woodHits = new AudioClip[] { new AudioClip { name = "Wood Hit" } };
		crateScript.straps = Make.Object("Straps", crate);
		crateScript.explosionForce = 500f;
		crateScript.pieces = Pieces();
		crateScript.star1 = Star("Star1", platform);
		crateScript.star2 = Star("Star2", platform);
		crateScript.star3 = Star("Star3", platform);
		crateSensor.crate = crate;

		GameObject island = Make.Object("Island", null);
		island.transform.position = new Vector3(50f + 4f * number, -10f, 0f);
		island.AddComponent<BoxCollider>().size = new Vector3(10f, 6f, 4f);
		Island islandScript = island.AddComponent<Island>();
		islandScript.crate = crate;
		islandScript.platform = platform;
		islandScript.lantern = Lantern(island);

		GameObject rock = Box("Rock", null, new Vector3(25f, 15f, 0f));
		rock.tag = "Level";
		MaterialSwitcher materials = rock.AddComponent<MaterialSwitcher>();
		materials.meshRenderer = rock.AddComponent<MeshRenderer>();
		materials.highMaterial = new Material { name = "Rock High" };
		materials.mediumMaterial = new Material { name = "Rock Medium" };
		materials.lowMaterial = new Material { name = "Rock Low" };
		Decal decal = Make.Add<SimpleSprite>("Moss Decal", rock).gameObject.AddComponent<Decal>();
		decal.u1 = 0.5f;
		decal.width = 4f;

		LevelTrigger trigger = Box("Level Trigger", null, new Vector3(25f, 0f, 0f)).AddComponent<LevelTrigger>();
		trigger.crate = crate.GetComponent<Collider>();
		trigger.platform = platform.GetComponent<Collider>();

		if (number % 2 == 0) {
			Fuse();
		}
		if (number % 3 == 0) {
			Vent(number % 6 == 0);
		}

		// What Game's scripts hold of the level; opened on its own, the level is in the editor.
		GameIntro intro = Find<GameIntro>();
		if (intro == null) {
			LevelEditorGUI editor = Make.Add<LevelEditorGUI>("Level Editor", null);
			editor.start = Make.Object("Start", null);
			editor.platform = platform;
			editor.crate = crate;
			editor.gameObject.AddComponent<ExitButton>();
			Camera main = Make.MainCamera();
			main.gameObject.AddComponent<GameCamera>().followTarget = platform.transform;
			main.gameObject.AddComponent<SmoothFollowCS>();
			Make.Add<AudioSource>("Level Manager", null).gameObject.AddComponent<LevelManager>();
		}
		if (intro != null) {
			GameScene.SetField(intro, "_platform", platformScript);
			GameScene.SetField(intro, "_crate", crateScript);
		}
		GameSuccess success = Find<GameSuccess>();
		if (success != null) {
			success.crate = crateScript;
			success.cameraFocusTarget = island.transform;
			GameScene.SetField(success, "_island", islandScript);
			GameScene.SetField(success, "_platform", platformScript);
		}
		GameCamera gameCamera = Find<GameCamera>();
		if (gameCamera != null) {
			gameCamera.followTarget = platform.transform;
		}
		islandScript.tikiMan = Find<TikiMan>();
	}

	/// <summary>
	/// The flames of one side, animated together.
	/// </summary>
	private static void Thruster(GameObject back, GameObject front) {
		Thruster flames = back.AddComponent<Thruster>();
		flames.textures = new Texture[] { new Texture2D { name = "Flame 1" }, new Texture2D { name = "Flame 2" } };
		flames.changeInterval = 0.1f;
		flames.meshRenderer1 = back.AddComponent<MeshRenderer>();
		flames.meshRenderer2 = front.AddComponent<MeshRenderer>();
	}

	private static T Find<T>() where T : Object {
		Object[] found = Object.FindObjectsOfType(typeof(T));
		return found.Length > 0 ? (T)found[0] : null;
	}

	private static GameObject Box(string name, GameObject parent, Vector3 localPosition) {
		GameObject go = Make.Object(name, parent);
		go.transform.localPosition = localPosition;
		go.AddComponent<BoxCollider>();
		return go;
	}

	private static GameObject Body(string name, GameObject parent, Vector3 localPosition, Vector3 size) {
		GameObject go = Box(name, parent, localPosition);
		go.GetComponent<BoxCollider>().size = size;
		go.AddComponent<Rigidbody>();
		return go;
	}

	private static ParticleEmitter Emitter(string name, GameObject parent) {
		ParticleEmitter emitter = Make.Add<ParticleEmitter>(name, parent);
		emitter.emit = false;
		return emitter;
	}

	/// <summary>
	/// Skies and terrain meshes for each world; one entry for the rest, which every world shares.
	/// </summary>
	private static void Environment() {
		Environment env = Make.Add<Environment>("Environment", null);
		GameObject root = env.gameObject;
		env.skies = new Texture[Worlds];
		env.terrainMeshes = new Mesh[Worlds];
		for (int i = 0; i < Worlds; i++) {
			env.skies[i] = new Texture2D { name = "Sky " + (i + 1) };
			env.terrainMeshes[i] = new Mesh { name = "Terrain " + (i + 1) };
		}
		env.terrainTextures = new Texture[] { new Texture2D { name = "Terrain" } };
		env.vineTextures = new Texture[] { new Texture2D { name = "Vines" } };
		env.islandTextures = new Texture[] { new Texture2D { name = "Island" } };
		env.blockTextures = new Texture[] { new Texture2D { name = "Blocks" } };
		env.sunColors = new Color[] { Color.white };
		env.leafColors = new Color[] { Color.green };
		env.vineColors = new Color[] { Color.green };
		env.leafActive = new bool[] { true };
		env.fireFliesActive = new bool[] { false };
		env.rainActive = new bool[] { false };
		env.starsActive = new bool[] { false };
		env.terrainScales = new Vector3[] { Vector3.one };
		env.terrainPositions = new Vector3[] { new Vector3(0f, -30f, 0f) };
		env.skyMaterial = new Material { name = "Sky" };
		env.leafMaterial = new Material { name = "Leaves" };
		env.vineMaterial = new Material { name = "Vines" };
		env.islandMaterial = new Material { name = "Island" };
		env.blockMaterial = new Material { name = "Blocks" };
		env.terrainMaterials = new Material[] { new Material { name = "Terrain" } };
		env.sun = Make.Add<Light>("Sun", root);
		env.bubbles = Emitter("Bubbles", root);
		env.leaf = Emitter("Leaves", root);
		env.fireFlies = Emitter("Fireflies", root);
		env.rain = Emitter("Rain", root);
		env.stars = Emitter("Night Stars", root);
		env.desertMeshes = new MeshRenderer[0];
		env.templeMeshes = new MeshRenderer[0];
		env.templeTorches = new ParticleEmitter[] { Emitter("Torch", root) };
		TextureBias bias = root.AddComponent<TextureBias>();
		bias.biases = new MipmapBias[] { new MipmapBias { texture = env.skies[0], bias = -0.5f } };
	}

	/// <summary>
	/// The crate's pieces (a prefab): two bodies and the "SuccessSparks" emitter.
	/// </summary>
	private static GameObject Pieces() {
		GameObject pieces = Make.Object("Crate Pieces", null);
		Body("Piece", pieces, new Vector3(-0.5f, 0f, 0f), Vector3.one);
		Body("Piece", pieces, new Vector3(0.5f, 0f, 0f), Vector3.one);
		Make.Add<ParticleEmitter>("SuccessSparks", pieces).enabled = false;
		Engine.MakePrefab(pieces);
		return pieces;
	}

	/// <summary>
	/// A star waits below the level until the crate bursts it out; then it is pulled to the
	/// platform, where it is caught.
	/// </summary>
	private static Star Star(string name, GameObject platform) {
		GameObject go = Body(name, null, new Vector3(0f, -60f, 0f), Vector3.one);
		go.AddComponent<Attraction>().pullTarget = platform.transform;
		Star star = go.AddComponent<Star>();
		star.explosionForce = 300f;
		star.attractionTimer = 1f;
		star.attractionForce = 40f;
		return star;
	}

	private static Lantern Lantern(GameObject island) {
		Lantern lantern = Make.Add<Lantern>("Lantern", island);
		lantern.transform.localPosition = new Vector3(0f, 5f, 0f);
		lantern.lanternSound = lantern.gameObject.AddComponent<AudioSource>();
		lantern.lanternEmitter = Emitter("Lantern Sparks", lantern.gameObject);
		lantern.lanternExplosion = Emitter("Lantern Burst", lantern.gameObject);
		Make.Add<Animation>("Lantern Mesh", lantern.gameObject);
		return lantern;
	}

	/// <summary>
	/// Two TNT boxes on a fuse, close enough to set each other off, each with its explosion's fire
	/// and smoke.
	/// </summary>
	private static void Fuse() {
		GameObject fuse = Box("Fuse", null, new Vector3(30f, -12f, 0f));
		fuse.GetComponent<BoxCollider>().size = new Vector3(12f, 1f, 1f);
		fuse.AddComponent<Fuse>();
		for (int i = 0; i < 2; i++) {
			GameObject tnt = Box("TNT", fuse, new Vector3(i == 0 ? -5f : 5f, 1.5f, 0f));
			Explosive explosive = tnt.AddComponent<Explosive>();
			explosive.explosionRadius = 12f;
			GameObject explosion = Make.Object("Explosion", tnt);
			explosion.AddComponent<ExplosionScript>();
			Emitter("Fire", explosion).gameObject.AddComponent<FireScript>();
			Emitter("Smoke", explosion).gameObject.AddComponent<SmokeScript>();
		}
	}

	/// <summary>
	/// A vent under the way to the island: on a timer (3 s on, 2 s off), or off until a body
	/// enters its trigger above it.
	/// </summary>
	private static void Vent(bool timed) {
		GameObject vent = Box("Steam Vent", null, new Vector3(15f, -20f, 0f));
		vent.GetComponent<BoxCollider>().size = new Vector3(6f, 16f, 6f);
		Emitter("Particle System", vent);
		SteamBlock steam = vent.AddComponent<SteamBlock>();
		steam.strength = 30f;
		steam.onTime = 3f;
		if (timed) {
			steam.offTime = 2f;
			return;
		}
		steam.defaultAction = false;
		steam.enterAction = true;
		steam.exitAction = false;
		steam.trigger = Box("Vent Trigger", null, new Vector3(15f, -5f, 0f)).AddComponent<BoxTrigger>();
	}
}
