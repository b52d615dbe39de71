// The prefabs XmlLoader instantiates in SceneLoader: the level manager, the runner, enemies, goal,
// keys, discs, doors, scene limits, every kind of platform, teleporters, tutorial objects, the six
// animated backgrounds and the particle prefabs their scripts spawn. Art is blank placeholders
// named after what it stands for.
//
// Layers: platform roots on 8 (Plataform) and scene limits on 9 (SceneLimit), the layers the
// runner's and the enemies' masks name. Every other trigger (platform trigger children, discs,
// keys, doors, goal, teleporter pads, spikes, tutorial triggers, the enemy) is on 2 (Ignore
// Raycast), so the touch rays and the runner's ground rays (default mask) reach the platform
// root collider first.
using UnityEngine;
using B = Build;

public static class LevelPrefabs {
	public const int LayerIgnoreRaycast = 2;
	public const int LayerPlataform = 8;
	public const int LayerSceneLimit = 9;

	// The runner's speed (units per second); enemies walk slower.
	public const float PlayerSpeed = 3f;
	public const float EnemySpeed = 2f;

	static GameObject levelManager, player, enemy, goal, key, disc, door, sceneLimit;
	static GameObject plataform, moviblePlataform, slidePlataform, spikePlataform, flipSpikePlataform, teleport;
	static GameObject flecha, tapOnce, tapTwice, tapThrice, hand, fastForward, handPM;
	static GameObject[] backgrounds;
	static GameObject touchGroundParticle, spawnParticle, discTakeEffect, discActiveParticle, smokeParticle, rewardCoins;

	// Forget the prefabs (Setup rebuilds everything after Host.Reset).
	public static void Reset () {
		levelManager = null;
	}

	// Sets every prefab field of the loader (XmlLoader.cs:16-42).
	public static void Wire (XmlLoader loader) {
		Ensure();
		loader.levelManagerPrefab = levelManager;
		loader.playerPrefab = player;
		loader.enemyPrefab = enemy;
		loader.goalPrefab = goal;
		loader.keyPrefab = key;
		loader.discPrefab = disc;
		loader.doorPrefab = door;
		loader.stageLimit = sceneLimit;
		loader.plataformPrefab = plataform;
		loader.movilePlataformPrefab = moviblePlataform;
		loader.slidePlataformPrefab = slidePlataform;
		loader.spikePlataformPrefab = spikePlataform;
		loader.flipSpikePlataformPrefab = flipSpikePlataform;
		loader.teleportPrefab = teleport;
		loader.flechaPrefab = flecha;
		loader.tapOncePrefab = tapOnce;
		loader.tapTwicePrefab = tapTwice;
		loader.tapThricePrefab = tapThrice;
		loader.handPrefab = hand;
		loader.fastForwardTutorialPrefab = fastForward;
		loader.SlidePlatTutorialPrefab = handPM;
		loader.backgroundAnimated1 = backgrounds[0];
		loader.backgroundAnimated2 = backgrounds[1];
		loader.backgroundAnimated3 = backgrounds[2];
		loader.backgroundAnimated4 = backgrounds[3];
		loader.backgroundAnimated5 = backgrounds[4];
		loader.backgroundAnimated6 = backgrounds[5];
	}

	// Builds the prefabs once (again after Host.Reset has destroyed them).
	public static void Ensure () {
		if (levelManager != null)
			return;
		touchGroundParticle = Particle("TouchGroundParticle");
		spawnParticle = Particle("SpawnParticle");
		discTakeEffect = Particle("DiscTakeEffect");
		discActiveParticle = Particle("DiscActiveParticle");
		smokeParticle = Particle("SmokeParticle");
		rewardCoins = Particle("RewardCoinParticles", null, false);

		player = Player();
		enemy = Enemy();
		goal = Goal();
		key = Key();
		disc = Disc();
		door = Door();
		sceneLimit = SceneLimit();
		plataform = Plataform("Plataform", false);
		moviblePlataform = Plataform("MoviblePlataform", true);
		slidePlataform = SlidePlataform();
		spikePlataform = SpikePlataform();
		flipSpikePlataform = FlipSpikePlataform();
		teleport = Teleport();
		flecha = TutorialSign("Flecha");
		tapOnce = TutorialSign("TapOnce");
		tapTwice = TutorialSign("TapTwice");
		tapThrice = TutorialSign("TapThrice");
		hand = HandTutorial();
		fastForward = FastForwardTutorialPrefab();
		handPM = HandTutorialPM();
		backgrounds = new GameObject[6];
		for (int i = 0; i < 6; i++)
			backgrounds[i] = Background(i + 1);

		levelManager = B.Prefab("LevelManager");
		levelManager.AddComponent<LevelManager>();
	}

	// The coin burst HUD.particleCoins plays over the stage clear's adReward button.
	public static ParticleSystem RewardCoins () {
		Ensure();
		return rewardCoins.GetComponent<ParticleSystem>();
	}

	// ---------------------------------------------------------------- helpers

	// A prefab (or a child) with a ParticleSystem on its root; onAwake: false for the effects the
	// scripts start with Play().
	public static GameObject Particle (string name, Transform parent = null, bool onAwake = true) {
		GameObject go = parent == null ? B.Prefab(name) : B.Obj(name, parent);
		go.AddComponent<ParticleSystem>().playOnAwake = onAwake;
		return go;
	}

	static SpriteRenderer SpriteObj (string name, Transform parent, string sprite = null) {
		SpriteRenderer sr = B.Obj<SpriteRenderer>(name, parent);
		sr.sprite = B.Sprite(sprite ?? name);
		return sr;
	}

	// A BoxCollider of the given local size; triggers go on layer 2 (see the top comment).
	static BoxCollider Box (GameObject go, Vector3 size, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		if (trigger)
			go.layer = LayerIgnoreRaycast;
		return box;
	}

	// A legacy Animation holding the named clips.
	public static Animation Clips (GameObject go, params string[] clips) {
		Animation anim = go.AddComponent<Animation>();
		foreach (string c in clips) {
			AnimationClip clip = new AnimationClip();
			clip.name = c;
			anim.AddClip(clip, c);
		}
		return anim;
	}

	static Material Mat (string name) {
		Material m = new Material();
		m.name = name;
		return m;
	}

	static LayerMask Mask (int layer) {
		return (LayerMask)(1 << layer);
	}

	// ---------------------------------------------------------------- runner and others

	// Player: Character, CharacterController, a capsule MeshFilter (half height 1, so the ground
	// probe reaches 1.3 / 1.5 and the runner sits 1.1 over the ground), PlayerPointer, the
	// SpikePlataform particle and the LightBeam (PlayerLight). The model is added by Character.Start.
	static GameObject Player () {
		GameObject go = B.Prefab("Player");
		B.Tag(go, "Player");
		Character c = go.AddComponent<Character>();
		c.normalSpeed = PlayerSpeed;
		c.jumpForce = 10f;
		c.gravity = 9.8f;
		c.TouchGroundParticle = touchGroundParticle;
		c.spawnParticle = spawnParticle;
		c.layerPlataformas = Mask(LayerPlataform);
		c.layerSceneLimit = Mask(LayerSceneLimit);
		CharacterController cc = go.AddComponent<CharacterController>();
		cc.height = 2f;
		cc.radius = 0.5f;
		MeshFilter mf = go.AddComponent<MeshFilter>();
		Mesh mesh = new Mesh();
		mesh.name = "PlayerCapsule";
		mesh.bounds = new Bounds(Vector3.zero, new Vector3(1f, 2f, 1f));
		mf.mesh = mesh;
		B.Obj("PlayerPointer", go.transform);
		Particle("SpikePlataform", go.transform, false);
		// A beam from a lamp over the runner down to the runner.
		GameObject beam = B.Obj("LightBeam", go.transform);
		beam.transform.localPosition = new Vector3(0f, 4f, 0f);
		beam.AddComponent<LineRenderer>();
		beam.AddComponent<PlayerLight>().target = go.transform;
		return go;
	}

	// Enemy: Enemies, CharacterController and a trigger a bit wider than the body (the
	// catch); child 0 is the skull particle.
	static GameObject Enemy () {
		GameObject go = B.Prefab("Enemy");
		B.Tag(go, "Enemy");
		Enemies e = go.AddComponent<Enemies>();
		e.normalSpeed = EnemySpeed;
		e.jumpForce = 10f;
		e.gravity = 9.8f;
		e.layerPlataformas = Mask(LayerPlataform);
		e.layerSceneLimit = Mask(LayerSceneLimit);
		e._enemyMat = Mat("EnemyMaterial");
		e.smokeParticle = smokeParticle;
		CharacterController cc = go.AddComponent<CharacterController>();
		cc.height = 2f;
		cc.radius = 0.5f;
		Box(go, new Vector3(1.2f, 2f, 1f), true);
		Particle("SkullParticle", go.transform);
		return go;
	}

	// Goal: Goal with a default model, a trigger capsule, and one child of its own (the
	// model becomes child 1).
	static GameObject Goal () {
		GameObject go = B.Prefab("Goal");
		B.Tag(go, "Girl");
		global::Goal g = go.AddComponent<global::Goal>();
		g.goalFBX = Characters.Model(1);
		g.goalTexture = B.Texture(Characters.Skins[1][0]);
		CapsuleCollider cap = go.AddComponent<CapsuleCollider>();
		cap.radius = 0.5f;
		cap.height = 2f;
		cap.isTrigger = true;
		go.layer = LayerIgnoreRaycast;
		B.Obj("GoalLight", go.transform);
		return go;
	}

	static GameObject Key () {
		GameObject go = B.Prefab("Key");
		B.Tag(go, "Key");
		go.AddComponent<global::Key>();
		Box(go, Vector3.one, true);
		Clips(go, "KeyFloat");
		Particle("StarParticle", go.transform);
		return go;
	}

	// Disc: the Disc script, its Animator, a trigger and the sprite that fades.
	static GameObject Disc () {
		GameObject go = B.Prefab("Disco");
		B.Tag(go, "Disco");
		global::Disc d = go.AddComponent<global::Disc>();
		d.timmer = 50f;
		d.takeEffect = discTakeEffect;
		d.activeParticle = discActiveParticle;
		B.Animator(go, true, "DiscController");
		Box(go, Vector3.one, true);
		go.AddComponent<SpriteRenderer>().sprite = B.Sprite("Disc");
		go.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
		return go;
	}

	static GameObject Door () {
		GameObject go = B.Prefab("Door");
		B.Tag(go, "Door");
		go.AddComponent<global::Door>();
		B.Animator(go, true, "DoorController");
		Box(go, Vector3.one, true);
		return go;
	}

	// The kill volume under (or around) a stage.
	static GameObject SceneLimit () {
		GameObject go = B.Prefab("SceneLimit");
		B.Tag(go, "SceneLimit");
		go.AddComponent<StageLimits>();
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		go.layer = LayerSceneLimit;
		return go;
	}

	// ---------------------------------------------------------------- platforms

	static Plataform PlataformScript (GameObject go) {
		Plataform p = go.AddComponent<Plataform>();
		p.whiteMaterial1 = B.Sprite("PlataformWhite1");
		p.whiteMaterial2 = B.Sprite("PlataformWhite2");
		p.whiteMaterial3 = B.Sprite("PlataformWhite3");
		p.blueMaterial1 = B.Sprite("PlataformBlue1");
		p.blueMaterial2 = B.Sprite("PlataformBlue2");
		p.blueMaterial3 = B.Sprite("PlataformBlue3");
		p.redMaterial1 = B.Sprite("PlataformRed1");
		p.redMaterial2 = B.Sprite("PlataformRed2");
		p.redMaterial3 = B.Sprite("PlataformRed3");
		p.yellowMaterial1 = B.Sprite("PlataformYellow1");
		p.yellowMaterial2 = B.Sprite("PlataformYellow2");
		p.yellowMaterial3 = B.Sprite("PlataformYellow3");
		p.greyMaterial = B.Sprite("PlataformGrey");
		return p;
	}

	// The sprite Plataform swaps and the clip it plays on a tap.
	static GameObject PlataformSprite (Transform parent) {
		SpriteRenderer sr = SpriteObj("PlataformSprite", parent, "PlataformWhite1");
		Clips(sr.gameObject, "ActivatePlataform");
		return sr.gameObject;
	}

	// The trigger that acts on runners passing over the platform (either side), a little
	// narrower than the platform so a runner leaves it (red jump, yellow flip, blue turn) before
	// its ground probes leave the platform.
	static GameObject PlataformTrigger (Transform parent) {
		GameObject go = B.Obj("PlataformTrigger", parent);
		go.AddComponent<PlataformTriggerAction>();
		Box(go, new Vector3(0.9f, 2f, 1f), true);
		return go;
	}

	// Static and moving platforms: the root collider the touch and ground rays hit.
	static GameObject Plataform (string name, bool moving) {
		GameObject go = B.Prefab(name);
		B.Tag(go, "Plataform");
		go.layer = LayerPlataform;
		PlataformScript(go);
		if (moving)
			go.AddComponent<MoveObject>().renderMaterial = Mat("DottedPath");
		go.AddComponent<BoxCollider>();
		PlataformSprite(go.transform);
		PlataformTrigger(go.transform);
		return go;
	}

	// Slide platform: children 0 EndSprite, 1 PlataformSprite, 2 PlataformGlow (clip
	// ActivatedSlidePlat), 3 End, 4 StartSprite, 5 the path and glow lines, then the trigger.
	static GameObject SlidePlataform () {
		GameObject go = B.Prefab("SlidePlataform");
		B.Tag(go, "Plataform");
		go.layer = LayerPlataform;
		PlataformScript(go);
		SlidingTouch s = go.AddComponent<SlidingTouch>();
		go.AddComponent<BoxCollider>();
		Transform t = go.transform;
		GameObject endSprite = B.Obj("EndSprite", t);
		PlataformSprite(t);
		Clips(B.Obj("PlataformGlow", t), "ActivatedSlidePlat");
		B.Obj("End", t);
		GameObject startSprite = B.Obj("StartSprite", t);
		GameObject lines = B.Obj("Lines", t);
		LineRenderer path = B.Obj<LineRenderer>("PathLine", lines.transform);
		path.material = Mat("SlidePath");
		LineRenderer glowLine = B.Obj<LineRenderer>("GlowLine", lines.transform);
		glowLine.material = Mat("SlideGlow");
		PlataformTrigger(t);
		s.StartSprite = startSprite;
		s.EndSprite = endSprite;
		s.divisions = 2f;
		return go;
	}

	// Rotating spike ball: the ball (SpikeScript, trigger) orbits its parent, the pivot.
	static GameObject SpikePlataform () {
		GameObject go = B.Prefab("SpikePlataform");
		B.Tag(go, "Plataform");
		go.layer = LayerPlataform;
		GameObject pivot = B.Obj("Pivot", go.transform);
		GameObject ball = B.Obj("SpikeBall", pivot.transform);
		ball.transform.localPosition = new Vector3(1.5f, 0f, 0f);
		ball.AddComponent<SpikeScript>();
		Box(ball, Vector3.one, true);
		return go;
	}

	// Flip spikes: the root is ground; child FlipButton takes the taps (its box sticks out
	// towards the camera, so the touch ray meets it before the root); Spikes sit on top and kill.
	static GameObject FlipSpikePlataform () {
		GameObject go = B.Prefab("FlipSpikePlataform");
		B.Tag(go, "Plataform");
		go.layer = LayerPlataform;
		go.AddComponent<BoxCollider>();
		GameObject spikes = B.Obj("Spikes", go.transform);
		spikes.transform.localPosition = new Vector3(0f, 1f, -0.1f);
		Clips(spikes, "SpikeAnim", "SpikeAnimInv");
		spikes.AddComponent<FlipSpikeScriptAux>().sideSpikeStart = 1;
		Box(spikes, new Vector3(0.9f, 1f, 1f), true);
		spikes.AddComponent<SpikesClipPose>();
		GameObject button = B.Obj("FlipButton", go.transform);
		button.AddComponent<FlipSpikeScript>();
		BoxCollider box = button.AddComponent<BoxCollider>();
		box.size = new Vector3(1f, 1f, 1.2f);
		return go;
	}

	// One end of a teleporter: pad trigger, tinted sprite with its glow, enter/exit particles,
	// and the trigger that plays them.
	static GameObject TeleportEnd (string name, string suffix, Transform parent) {
		GameObject end = B.Obj(name, parent);
		end.AddComponent<TeleporterScript>();
		Box(end, new Vector3(1f, 2f, 1f), true);
		SpriteRenderer sprite = SpriteObj("TeleporterSprite", end.transform);
		Particle("GlowParticle", sprite.transform);
		Particle("TeleportEnterParticle", end.transform, false);
		Particle("TeleportExitParticle", end.transform, false);
		GameObject activate = B.Obj("ActivateParticle" + suffix, end.transform);
		activate.AddComponent<TeleportParticle>();
		Box(activate, new Vector3(1f, 2f, 1f), true);
		return end;
	}

	static GameObject Teleport () {
		GameObject go = B.Prefab("Teleport");
		B.Tag(go, "Teleporter");
		TeleportEnd("PositionA", "A", go.transform);
		TeleportEnd("PositionB", "B", go.transform);
		return go;
	}

	// ---------------------------------------------------------------- tutorials

	static GameObject TutorialSign (string name) {
		GameObject go = B.Prefab(name);
		B.Tag(go, "TutorialObjects");
		return go;
	}

	// Hand_Tutorial: TutorialHand, its Animator, child 0 Hand_Pointing with the mask.
	static GameObject HandTutorial () {
		GameObject go = B.Prefab("Hand_Tutorial");
		B.Tag(go, "TutorialObjects");
		go.AddComponent<TutorialHand>();
		B.Animator(go, true, "HandTutorialController");
		GameObject pointing = B.Obj("Hand_Pointing", go.transform);
		B.Obj("Mask", pointing.transform);
		return go;
	}

	// FastForwardTutorial: the copy in the level is a trigger that tells SpeedX2's copy.
	static GameObject FastForwardTutorialPrefab () {
		GameObject go = B.Prefab("FastForwardTutorial");
		B.Tag(go, "TutorialObjects");
		go.AddComponent<FastForwardTutorial>();
		Box(go, Vector3.one, true);
		return go;
	}

	// Hand_TutorialPM: children 0-2 the hand sprites, child 3 the trigger.
	static GameObject HandTutorialPM () {
		GameObject go = B.Prefab("Hand_TutorialPM");
		B.Tag(go, "TutorialObjects");
		go.AddComponent<TutorialHandPM>();
		B.Animator(go, true, "HandPMController");
		SpriteObj("HandPM1", go.transform);
		SpriteObj("HandPM2", go.transform);
		SpriteObj("HandPM3", go.transform);
		GameObject trigger = B.Obj("TriggerTutorial", go.transform);
		trigger.AddComponent<TriggerTutorial>();
		Box(trigger, Vector3.one, true);
		return go;
	}

	// ---------------------------------------------------------------- backgrounds

	// Background n of the chapter: child BackGround<n> (the exporter's marker). Number 4 is
	// BackgroundLed04: an Animator and 15 children, mirror balls at 12, 13 and 14.
	static GameObject Background (int n) {
		GameObject go = B.Prefab("BackgroundLed0" + n);
		SpriteObj("BackGround" + n, go.transform);
		if (n == 4) {
			B.Animator(go, true, "BackgroundLedController");
			for (int i = 1; i <= 11; i++)
				B.Obj("Led" + i, go.transform);
			for (int i = 1; i <= 3; i++)
				B.Obj("MirrorBall" + i, go.transform).AddComponent<RotateMirrorBall>();
		}
		return go;
	}
}

// Stands in for the SpikeAnim / SpikeAnimInv clips of the flip spikes: while the spikes' Animation
// plays one, the spikes take that clip's pose. The two places are the start place and its mirror;
// SpikeAnim's is the one at z > 0, SpikeAnimInv's the one at z < 0.
public class SpikesClipPose : MonoBehaviour {
	Animation anim;
	Vector3 startPlace;
	bool known;

	void LateUpdate () {
		if (anim == null)
			anim = GetComponent<Animation>();
		if (!known) {
			startPlace = transform.localPosition;
			known = true;
		}
		Vector3 back = startPlace.z > 0 ? startPlace : -startPlace;
		if (anim.IsPlaying("SpikeAnim"))
			transform.localPosition = back;
		else if (anim.IsPlaying("SpikeAnimInv"))
			transform.localPosition = -back;
	}
}
