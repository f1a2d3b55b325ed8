/*
 * Builds the level and results scenes by creating GameObjects with small helpers that attach
 * components and fill their public fields with the objects a scene file would otherwise hold.
 * Register has to run before Application.LoadLevel asks Host.Scenes for a builder, and Start does
 * that, sets the slot parameter, then loads testscene. Both builders first call Common for the
 * camera, settings manager, statistics and sound manager. BuildLevel then wires the HUD, the
 * LevelLoader and the bunker, dino, special, tutorial, weapon and spell prefabs it instantiates,
 * while BuildStatistics only fills the results screen's texts, sprites and buttons.
 */
using System;
using UnityEngine;

/// <summary>
/// The host's part of the level: builds the scenes `testscene` and `StatisticsScene` from code, the way
/// the Unity scenes hold their objects (prefabs, placeholders, buttons, sounds), and registers them so that
/// Application.LoadLevel builds them. Layout: the bunker on the left at x = -6, dinos come from x = 14,
/// the camera looks along +z from z = -10; the floor collider (z = -5) and the spell slots (z = -8) lie
/// in front of the dinos, mines and traps (z = -1 to 1), so a tap's ray meets them first.
/// </summary>
public static class LevelScene {
	/// <summary>
	/// Common turns each id into a SoundSetting whose clip carries the same name, and marks ids
	/// starting with "dino" as random. The ids set on dinos in Dino must appear here.
	/// </summary>
	public static readonly string[] Sounds = {
		"level_start", "level_failed", "level_succesful", "weapon0_shot", "weapon1_shot", "weapon2_shot", "weapon3_shot",
		"special_grenade", "special_artillery", "special_poisongas", "special_poisonstorm", "special_tazer", "special_lightning",
		"use_crystal", "dino_spawn", "dino_attack", "dino_die", "dino_hit", "boss_scream"
	};

	/// <summary>
	/// Assigning by key replaces any earlier entry, so calling this more than once leaves the same
	/// two builders registered.
	/// </summary>
	public static void Register() {
		Host.Scenes["testscene"] = BuildLevel;
		Host.Scenes["StatisticsScene"] = BuildStatistics;
	}

	/// <summary>Loads the level for the slot, as the upgrade screen does when the player continues.</summary>
	public static void Start(int slot) {
		// Registration comes first, since LoadLevel looks the builder up by scene name.
		Register();
		// The slot travels as a string; concatenating with "" turns slot 2 into "2".
		SceneChangeParameters._parameters["playerSlot"] = "" + slot;
		Application.LoadLevel("testscene");
	}

	/// <summary>
	/// The parent is set before the position, and Transform.position is in world space, so the
	/// given point is where the object ends up, whatever the parent's position.
	/// </summary>
	static GameObject Obj(string name, Vector3 position, Transform parent = null) {
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	static GameObject Prefab(string name) { return Host.Prefab(name); }

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	/// <summary>
	/// A MeshRenderer is added before the PackedSprite. The names keep their order in the
	/// animations array, and every animation gets the same two numbers.
	/// </summary>
	static PackedSprite Sprite(GameObject go, params string[] anims) {
		Add<MeshRenderer>(go);
		PackedSprite sprite = Add<PackedSprite>(go);
		sprite.animations = Array.ConvertAll(anims, a => new SpriteAnimation(a, 6, 12f));
		return sprite;
	}

	/// <summary>
	/// The text object sits at its parent's position.
	/// </summary>
	static SpriteText Text(string name, Transform parent, string text = "") {
		SpriteText t = Add<SpriteText>(Obj(name, parent.position, parent));
		t.Text = text;
		return t;
	}

	/// <summary>
	/// The button calls the named method on the given script when tapped, so a renamed method must
	/// also be renamed in this string.
	/// </summary>
	static UIButton Button(string name, Transform parent, MonoBehaviour script, string method) {
		UIButton b = Add<UIButton>(Obj(name, parent.position, parent));
		b.scriptWithMethodToInvoke = script;
		b.methodToInvoke = method;
		return b;
	}

	/// <summary>
	/// LevelPlayer.Dinos keeps only enemies whose BoxCollider has a positive x size, so dinos need
	/// a box with a nonzero width.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 size, bool trigger) {
		BoxCollider box = Add<BoxCollider>(go);
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Adds a particle system to a new prefab. It plays once unless loop is true, which only the
	/// bunker's smoke asks for.
	/// </summary>
	static ParticleSystem Particles(string name, bool loop = false) {
		ParticleSystem p = Add<ParticleSystem>(Prefab(name));
		p.loop = loop;
		return p;
	}

	/// <summary>
	/// The bar sits 0.8 above its parent. The minion flag is true only for the dinos' bars.
	/// </summary>
	static HealthBarBehaviour Bar(string name, Transform parent, bool minion) {
		GameObject go = Obj(name, parent.position + new Vector3(0, 0.8f, 0), parent);
		Add<MeshRenderer>(go);
		HealthBarBehaviour bar = Add<HealthBarBehaviour>(go);
		bar._minionHealthBar = minion;
		return bar;
	}

	/// <summary>
	/// Each slot is named with its index appended, so name "MinionSpawn" and count 5 give
	/// MinionSpawn0 to MinionSpawn4, and position(i) places slot i.
	/// </summary>
	static GameObject[] Slots(string name, int count, Func<int, Vector3> position) {
		var slots = new GameObject[count];
		for (int i = 0; i < count; i++) slots[i] = Obj(name + i, position(i));
		return slots;
	}

	/// <summary>
	/// T picks which minion behaviour the prefab carries. All dinos get the same four animations, a
	/// solid unit box, a Rigidbody without gravity and the crit text passed in. Their four sound
	/// ids all appear in Sounds.
	/// </summary>
	static GameObject Dino<T>(string name, GameObject critText) where T : MinionBehaviour {
		GameObject go = Prefab(name);
		Sprite(go, "walkleft", "attack", "dead", "charge");
		Box(go, Vector3.one, false);
		Add<Rigidbody>(go).useGravity = false;
		T dino = Add<T>(go);
		dino._healthBar = Bar("HealthBar", go.transform, true);
		dino._hurtParticles = Particles("HurtParticles");
		dino._textCritical = critText;
		dino._sfxSpawn = "dino_spawn";
		dino._sfxAttack = "dino_attack";
		dino._sfxDie = "dino_die";
		dino._sfxHit = "dino_hit";
		return go;
	}

	/// <summary>
	/// A one-shot particle system plus an HTExplosion on the same prefab.
	/// </summary>
	static GameObject EffectPrefab(string name) {
		GameObject go = Prefab(name);
		Add<ParticleSystem>(go).loop = false;
		Add<HTExplosion>(go);
		return go;
	}

	/// <summary>
	/// A tall trigger box, 1 by 10 by 2. The explosion prefab's name adds "Explosion" to the
	/// special's name, for example "MineExplosion" for "Mine".
	/// </summary>
	static GameObject Special(string name, SpecialBehaviour.Type type) {
		GameObject go = Prefab(name);
		Sprite(go, "idle");
		Box(go, new Vector3(1, 10, 2), true);
		SpecialBehaviour special = Add<SpecialBehaviour>(go);
		special._type = type;
		special._healthBar = Bar("HealthBar", go.transform, false);
		special._explosionParticles = EffectPrefab(name + "Explosion");
		return go;
	}

	/// <summary>
	/// crit is true for the critical hit text and false for the boss's quad damage text.
	/// </summary>
	static GameObject CritText(string name, bool crit) {
		GameObject go = Prefab(name);
		Add<SpriteText>(go);
		Add<GameCriticalTextBehaviour>(go).crit = crit;
		return go;
	}

	/// <summary>
	/// The end prefab shows one animation and keeps its message in a child text.
	/// </summary>
	static GameObject EndPrefab(string name, string text) {
		GameObject go = Prefab(name);
		Sprite(go, "show");
		Add<LevelSuccessBehaviour>(go)._ptext = Text("Text", go.transform, text);
		return go;
	}

	/// <summary>
	/// Tagging the camera "MainCamera" makes it Camera.main, which LevelPlayer.ScreenOf uses to
	/// turn world points into tap positions.
	/// </summary>
	static void Common() {
		GameObject camera = Obj("Main Camera", new Vector3(0, 0, -10));
		camera.tag = "MainCamera";
		Add<Camera>(camera);
		Add<PlayerSettingsManagerBehaviour>(Obj("PlayerSettings", Vector3.zero))._loadBalanceSettingsOnAwake = true;
		Add<GlobalStatistics>(Obj("GlobalStatistics", Vector3.zero));
		Add<LevelStatistics>(Obj("LevelStatistics", Vector3.zero));
		SoundManagerBehaviour sound = Add<SoundManagerBehaviour>(Obj("SoundManager", Vector3.zero));
		sound._sounds = Array.ConvertAll(Sounds, id => new SoundSetting { _id = id, _clip = new AudioClip { name = id }, _useRandom = id.StartsWith("dino") });
		// Resize keeps the existing settings and adds one empty slot at the end, which the next
		// line fills.
		Array.Resize(ref sound._sounds, Sounds.Length + 1);
		// This gives "dino_die" a second setting with its own clip, so two entries share that id.
		sound._sounds[Sounds.Length] = new SoundSetting { _id = "dino_die", _clip = new AudioClip { name = "dino_die2" }, _useRandom = true };
	}

	/// <summary>
	/// Builds the level's objects, mostly as prefabs whose fields point at each other, and leaves
	/// the behaviours to use them when they run.
	/// </summary>
	public static void BuildLevel() {
		Common();
		GameObject manager = Obj("Manager", Vector3.zero);
		// The settings and the human controller share the Manager object.
		PlayerSettingsBehaviour settings = Add<PlayerSettingsBehaviour>(manager);
		HumanControllerBehaviour human = Add<HumanControllerBehaviour>(manager);
		GameObject hud = Obj("Hud", new Vector3(0, 4, -9));
		settings._lifeBar = Bar("LifeBar", hud.transform, false);
		settings._energyBar = Bar("EnergyBar", hud.transform, false);
		settings._coinsText = Text("Coins", hud.transform);
		settings._crystalsText = Text("Crystals", hud.transform);
		settings._levelText = Text("Level", hud.transform);
		settings._lowcrystalscolor = Color.red;
		settings._baseButton = Button("BaseButton", hud.transform, settings, "OnUseCrystals");
		settings._baseButtonEnergyLow = Button("BaseButtonEnergyLow", hud.transform, settings, "OnLowEnergyButton");
		Button("ScreenshotButton", hud.transform, settings, "ShareScreenshot");
		// LevelPlayer.Observe finds the shown end screens by "LevelSuccess(Clone)" and
		// "LevelLost(Clone)", the names Unity gives instances of these prefabs, so the names used
		// here must stay.
		settings._levelSuccessPrefab = EndPrefab("LevelSuccess", "You survived!");
		settings._levelLostPrefab = EndPrefab("LevelLost", "You were eaten!");
		settings._levelSuccessParticles = Add<ParticleSystem>(Prefab("Fireworks")).gameObject;
		settings._lowLifeTexture = new Texture2D(4, 4);
		AlertTextBehaviour alert = Add<AlertTextBehaviour>(Obj("ScreenshotAlert", Vector3.zero, hud.transform));
		alert._text = Text("Text", alert.transform);
		settings._alertTextScreenshot = alert;
		settings._buyMenu = Obj("BuyMenu", Vector3.zero, hud.transform);

		LevelLoader loader = Add<LevelLoader>(Obj("LevelLoader", Vector3.zero));
		// The loader and the human controller each hold a reference to the other.
		human._loader = loader;
		loader._humanControllerBehaviour = human;
		loader._floorPlaceholder = Obj("FloorPlaceholder", Vector3.zero).transform;
		// There are exactly two floor prefabs. Each carries the "floor" tag, a solid collider and
		// a scroller with two tile prefabs.
		loader._floors = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			GameObject floor = Prefab("Floor" + i);
			floor.tag = "floor";
			Box(floor, new Vector3(40, 20, 1), false).center = new Vector3(0, 0, -5);
			FloorBehaviour scroll = Add<FloorBehaviour>(floor);
			scroll._floorSpeedBelow = 0.5f;
			scroll._floor0Below = Prefab("FloorTileA");
			scroll._floor1Below = Prefab("FloorTileB");
			loader._floors[i] = floor;
		}

		// The bunker's four sprite levels run from lvl0 to lvl3, while its overlay and autodefence
		// children start at lvl1.
		GameObject bunker = Prefab("Bunker");
		Sprite(bunker, "lvl0", "lvl1", "lvl2", "lvl3");
		Box(bunker, new Vector3(2, 8, 20), true);
		BunkerBehaviour bunkerBehaviour = Add<BunkerBehaviour>(bunker);
		bunkerBehaviour._autodefence = Sprite(Obj("AutoDefence", Vector3.zero, bunker.transform), "lvl1", "lvl2");
		bunkerBehaviour._overlay = Sprite(Obj("Overlay", Vector3.zero, bunker.transform), "lvl1", "lvl2", "lvl3");
		bunkerBehaviour._lowDmg = Particles("SmokeLow", true);
		bunkerBehaviour._medDmg = Particles("SmokeMedium", true);
		bunkerBehaviour._highDmg = Particles("SmokeHigh", true);
		// The wall behaviour is on the same object as the bunker behaviour, so both share the
		// bunker's trigger box.
		WallBehaviour wall = Add<WallBehaviour>(bunker);
		wall._dieParticles = Particles("BunkerExplosion");
		wall._hurtParticles = Particles("SpitSplash");
		loader._car = new[] { bunker };
		loader._carPlaceholder = Obj("CarPlaceholder", new Vector3(-6, 0, 0));
		// The walk target and the car placeholder are at the same point.
		loader._enemiesWalkTarget = Obj("WalkTarget", new Vector3(-6, 0, 0)).transform;

		// One crit text object is shared by every dino type and by the loader (see
		// _gameCriticalText below).
		GameObject critText = CritText("CritText", true);
		GameObject minions = Prefab("Minions");
		MinionsBehaviour waves = Add<MinionsBehaviour>(minions);
		GameObject spit = Prefab("Spit");
		Sprite(spit, "lvl1", "lvl2", "lvl3", "lvl4");
		Box(spit, new Vector3(1, 0.5f, 4), true);
		Add<DinoSpitBehaviour>(spit);
		GameObject ranged = Dino<MinionRangedBehaviour>("RangedDino", critText);
		ranged.GetComponent<MinionRangedBehaviour>()._arrowPrefab = spit;
		GameObject boss = Dino<BossBehaviour>("Boss", critText);
		boss.GetComponent<BossBehaviour>()._textChargeQuaddmg = CritText("QuadDamageText", false);
		boss.GetComponent<BossBehaviour>()._sfxScream = "boss_scream";
		// The wave list is in the order plain dino, ranged dino, boss.
		waves._minions = new[] { Dino<MinionBehaviour>("Dino", critText), ranged, boss };
		waves._bossEventGfx = Prefab("BossEvent");
		loader._minions = minions;
		loader._minionsPlaceholder = Obj("MinionsPlaceholder", Vector3.zero).transform;
		// x is 14 for all five, and y = i - 2 gives -2, -1, 0, 1, 2.
		loader._minionSpawnSlots = Slots("MinionSpawn", 5, i => new Vector3(14, i - 2, 0));

		GameObject specials = Prefab("Specials");
		Add<SpecialsBehaviour>(specials)._specials = new[] {
			Special("Mine", SpecialBehaviour.Type.MINE), Special("GasTrap", SpecialBehaviour.Type.GAS), Special("Trap", SpecialBehaviour.Type.TRAP)
		};
		loader._specials = specials;
		loader._specialsPlaceholder = Obj("SpecialsPlaceholder", Vector3.zero).transform;
		// x = i - 2 runs from -2 to 4, and y = (i % 3) - 1 cycles -1, 0, 1; for example slot 4 is
		// at (2, 0, 0).
		loader._specialSpawnSlots = Slots("SpecialSpawn", 7, i => new Vector3(i - 2, (i % 3) - 1, 0));

		GameObject tutorials = Prefab("Tutorials");
		TutorialsBehaviour tutorialsBehaviour = Add<TutorialsBehaviour>(tutorials);
		// Three tutorials, each with a text "tutorial0" to "tutorial2" and a Close button calling
		// OnCloseSelfButton on its own TutorialBehaviour. LevelPlayer reads that text and taps
		// that button.
		tutorialsBehaviour._tutorialsPrefabs = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			GameObject tutorial = Prefab("Tutorial" + i);
			Text("Text", tutorial.transform, "tutorial" + i);
			Button("Close", tutorial.transform, Add<TutorialBehaviour>(tutorial), "OnCloseSelfButton");
			tutorialsBehaviour._tutorialsPrefabs[i] = tutorial;
		}
		loader._tutorials = tutorials;

		GameObject weapon = Prefab("Weapon");
		Sprite(weapon, "lvl1", "lvl2", "lvl3", "lvl4");
		SimpleBowBehaviour bow = Add<SimpleBowBehaviour>(weapon);
		// Obj sets world coordinates, so the arrow spawn is at world (0.5, 0, 0) and not offset
		// from the weapon.
		bow._arrowSpawn = Obj("ArrowSpawn", new Vector3(0.5f, 0, 0), weapon.transform).transform;
		GameObject arrow = Prefab("Arrow");
		Sprite(arrow, "lvl1", "lvl2", "lvl3", "lvl4");
		Box(arrow, new Vector3(6, 0.3f, 4), true);
		Add<ArrowBehaviour>(arrow);
		bow._arrowPrefab = arrow;
		GameObject flash = Prefab("MuzzleFlash");
		Sprite(flash, "flash");
		Add<MuzzleFlashBow>(flash)._showflash = true;
		bow._muzzleflash = flash;
		loader._weapons = new[] { weapon };
		loader._mainWeaponPlaceholder = Obj("WeaponPlaceholder", new Vector3(-5, 0, 0)).transform;

		GameObject grenade = Prefab("Grenade");
		Add<GrenadeSpellBehaviour>(grenade)._explosionParticles = EffectPrefab("GrenadeExplosion");
		GameObject gas = Prefab("Gas");
		GasSpellBehaviour gasSpell = Add<GasSpellBehaviour>(gas);
		gasSpell._explosionParticles = EffectPrefab("GasCloud");
		gasSpell._explosionParticles2 = EffectPrefab("GasCloudBig");
		GameObject tazer = Prefab("Tazer");
		Add<TazerSpellBehaviour>(tazer)._explosionParticles = EffectPrefab("TazerFlash");
		// The spells' order (grenade, gas, tazer) matches the slot types below and the three
		// placeholders.
		loader._spells = new[] { grenade, gas, tazer };
		GameObject marker = Prefab("SpellMarker");
		Add<MeshRenderer>(marker);
		Add<GrenadeSpellMarker>(marker);
		loader._spellMarker = marker;
		loader._lockedSpell = Prefab("LockedSpell");
		UpgradableType[] types = { UpgradableType.SPECIALS_GRENADE, UpgradableType.SPECIALS_POISON_GAS, UpgradableType.SPECIALS_TAZER };
		loader._spellSlots = new GameObject[3];
		// Slot i gets types[i]. All three slots share the one locked prefab, and each gets three
		// child sprites.
		for (int i = 0; i < 3; i++) {
			GameObject slot = Prefab("SpellSlot" + i);
			Add<MeshRenderer>(slot);
			Box(slot, Vector3.one, false);
			SpellSlotBehaviour slotBehaviour = Add<SpellSlotBehaviour>(slot);
			slotBehaviour._upgradableType = types[i];
			slotBehaviour._lockedObject = loader._lockedSpell;
			slotBehaviour._mySprites = new PackedSprite[3];
			for (int k = 0; k < 3; k++) slotBehaviour._mySprites[k] = Sprite(Obj("Sprite" + k, Vector3.zero, slot.transform), "idle");
			loader._spellSlots[i] = slot;
		}
		// The grenade, gas and tazer placeholders sit at x = -2, 0 and 2.
		loader._spellGrenadePlaceholder = Obj("GrenadePlaceholder", new Vector3(-2, -4, -8)).transform;
		loader._spellGasPlaceholder = Obj("GasPlaceholder", new Vector3(0, -4, -8)).transform;
		loader._spellTazerPlaceholder = Obj("TazerPlaceholder", new Vector3(2, -4, -8)).transform;
		// Bucket i is at (2i + 1, i % 2, 0), so (1, 0, 0), (3, 1, 0), (5, 0, 0).
		loader._bigSpellBuckets = Slots("BigSpellBucket", 3, i => new Vector3(2 * i + 1, i % 2, 0));

		loader._gameCriticalText = critText;
		GameObject progress = Obj("ProgressBar", new Vector3(0, 4.5f, -9));
		Add<ProgressBarBehaviour>(progress);
		loader._progressBar = progress;
		loader._autoDefAnimParticles = Particles("AutoDefence").gameObject;
		// The music prefab's source loops a clip named "level_music".
		GameObject music = Prefab("Music");
		AudioSource source = Add<AudioSource>(music);
		source.loop = true;
		source.clip = new AudioClip { name = "level_music" };
		loader._musics = new[] { music };
	}

	/// <summary>
	/// Fills every results field that LevelPlayer.Results reads. LevelContinue and RandomReward
	/// both call OnContinueClick.
	/// </summary>
	public static void BuildStatistics() {
		Common();
		StatisticsLoaderBehaviour stats = Add<StatisticsLoaderBehaviour>(Obj("Statistics", Vector3.zero));
		Transform t = stats.transform;
		stats._kills_bonus_coins_text = Text("KillsBonusCoins", t);
		stats._kills_text = Text("Kills", t);
		stats._level_bonus_coins_text = Text("LevelBonusCoins", t);
		stats._level_bonus_crystals_text = Text("LevelBonusCrystals", t);
		stats._level_text = Text("Level", t);
		stats._life_bonus_coins_text = Text("LifeBonusCoins", t);
		stats._life_bonus_crystals_text = Text("LifeBonusCrystals", t);
		stats._life_text = Text("Life", t);
		stats._total_coins_text = Text("TotalCoins", t);
		stats._total_crystals_text = Text("TotalCrystals", t);
		stats._badgeSuccess = Sprite(Obj("Badge", Vector3.zero, t), "none", "silver", "gold");
		stats._giftbox = Sprite(Obj("GiftBox", Vector3.zero, t), "closed", "open");
		stats._explosionParticles = EffectPrefab("Sparkles");
		stats._statisticsAssets = Obj("StatisticsAssets", Vector3.zero, t).transform;
		stats._rewardAssets = Obj("RewardAssets", Vector3.zero, t).transform;
		stats._rewardText = Text("Reward", t);
		stats._rewardContinue = Button("RewardContinue", t, stats, "OnRewardContinue");
		stats._levelContinue = Button("LevelContinue", t, stats, "OnContinueClick");
		stats._randomReward = Button("RandomReward", t, stats, "OnContinueClick");
		stats._clickToOpenText = Text("ClickToOpen", t);
		stats._continueButtonText = Text("ContinueText", t);
		stats._continueButtonText2 = Text("ContinueText2", t);
		stats._successText = Text("Success", t);
	}
}
