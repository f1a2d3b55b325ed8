using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A person at the level: closes tutorials once shown, holds a finger on the nearest dino (the weapon fires on
/// the tap and while held), drags a ready special onto the dinos, and reports what the level shows.
/// </summary>
public class LevelPlayer {
	public Action<string> Report = line => { };
	readonly bool _shoot, _specials;
	readonly HashSet<EnemyBehaviour> _seen = new HashSet<EnemyBehaviour>();
	bool _holding;
	int _dragStage;
	Vector3 _dragTarget;
	int _kills, _crits, _specialsUsed, _lifeShown = -1;
	bool _endShown;
	StatisticsLoaderBehaviour _results;

	public LevelPlayer(bool shoot, bool specials) {
		_shoot = shoot;
		_specials = specials;
	}

	public static Vector3 ScreenOf(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

	/// <summary>The dinos that can still be hit (a dying one loses its collider).</summary>
	public static List<EnemyBehaviour> Dinos() {
		return UnityEngine.Object.FindObjectsOfType<EnemyBehaviour>().Where(d => d.GetComponent<BoxCollider>().size.x > 0).OrderBy(d => d.transform.position.x).ToList();
	}

	/// <summary>Plays until the results screen has started, or until the game clock passes the limit.</summary>
	public bool PlayToResults(float seconds) {
		float end = Time.time + seconds;
		while (Time.time < end) {
			if (Application.loadedLevelName == "StatisticsScene") {
				_results = UnityEngine.Object.FindObjectOfType<StatisticsLoaderBehaviour>();
				Host.Step();
				return true;
			}
			Act();
			Host.Step();
			Observe();
		}
		return false;
	}

	/// <summary>What the person does this frame.</summary>
	public void Act() {
		if (Application.loadedLevelName != "testscene") return;
		TutorialBehaviour tutorial = UnityEngine.Object.FindObjectOfType<TutorialBehaviour>();
		if (tutorial != null) {
			if (!LevelLoader.Instance().IsPaused()) return; // not shown yet: its Start pauses the level
			string shown = "tutorial " + tutorial.name.Replace("(Clone)", "") + " closed: " + tutorial.GetComponentInChildren<SpriteText>().Text;
			tutorial.GetComponentInChildren<UIButton>().Tap();
			Report(shown);
			return;
		}
		List<EnemyBehaviour> dinos = Dinos();
		if (_dragStage > 0) {
			Drag();
			return;
		}
		SpellSlotBehaviour ready = _specials && dinos.Count > 0 ? UnityEngine.Object.FindObjectsOfType<SpellSlotBehaviour>().FirstOrDefault(s => s.CanLaunch()) : null;
		if (ready != null) {
			if (_holding) Release();
			_dragTarget = dinos[0].transform.position;
			Input.MouseDown(ScreenOf(ready.transform.position));
			_dragStage = 1;
			Report("drag " + ready._upgradableType + " onto " + dinos[0].name);
			return;
		}
		if (!_shoot || dinos.Count == 0) {
			if (_holding) Release();
			return;
		}
		Vector3 aim = ScreenOf(dinos[0].transform.position);
		if (_holding) {
			Input.mousePosition = aim;
		} else {
			Input.MouseDown(aim);
			_holding = true;
		}
	}

	void Drag() {
		if (_dragStage == 1) Input.mousePosition = ScreenOf(_dragTarget);
		else Input.MouseUp(ScreenOf(_dragTarget));
		_dragStage = _dragStage == 1 ? 2 : 0;
	}

	void Release() {
		Input.MouseUp(Input.mousePosition);
		_holding = false;
	}

	/// <summary>Reports what changed on screen this frame.</summary>
	public void Observe() {
		if (Application.loadedLevelName != "testscene") return;
		foreach (EnemyBehaviour dino in UnityEngine.Object.FindObjectsOfType<EnemyBehaviour>()) {
			if (_seen.Add(dino)) Report("spawn " + dino.name.Replace("(Clone)", "") + " #" + dino._id + " at y " + dino.transform.position.y.ToString("F1"));
		}
		LevelStatisticsElement level = LevelStatistics.Instance().GetLevelStatisticsElement();
		PlayerSettingsBehaviour settings = PlayerSettingsBehaviour.Instance();
		if (level._crit > _crits) Report("CRIT hit");
		if (level._kills > _kills) Report("kill " + level._kills + "/" + LevelLoader.Instance().getMinionCount() + ", coins " + settings._coinsText.Text + ", crystals " + settings._crystalsText.Text);
		if (level._specials > _specialsUsed) Report("special cast, energy " + settings.GetEnergy().ToString("F0"));
		_crits = level._crit;
		_kills = level._kills;
		_specialsUsed = level._specials;
		int life = Mathf.FloorToInt(settings.GetLife() / 10f) * 10;
		if (life != _lifeShown) Report("bunker life " + settings.GetLife().ToString("F0") + ", energy " + settings.GetEnergy().ToString("F0"));
		_lifeShown = life;
		if (!_endShown && GameObject.Find("LevelSuccess(Clone)") != null) Report("LEVEL WON");
		if (!_endShown && GameObject.Find("LevelLost(Clone)") != null) Report("LEVEL LOST");
		_endShown |= GameObject.Find("LevelSuccess(Clone)") != null || GameObject.Find("LevelLost(Clone)") != null;
	}

	/// <summary>The figures the results screen was filled with, and where the game went from it after the last level.</summary>
	public IEnumerable<string> Results() {
		StatisticsLoaderBehaviour s = _results;
		yield return "Results: level " + s._level_text.Text + ", kills " + s._kills_text.Text + ", life " + s._life_text.Text + " (" + s._successText.Text + ")";
		yield return "  kill bonus coins " + s._kills_bonus_coins_text.Text;
		yield return "  level bonus coins " + s._level_bonus_coins_text.Text + ", crystals " + s._level_bonus_crystals_text.Text;
		yield return "  life bonus coins " + s._life_bonus_coins_text.Text + ", crystals " + s._life_bonus_crystals_text.Text;
		yield return "  total coins " + s._total_coins_text.Text + ", crystals " + s._total_crystals_text.Text;
		yield return "  " + s._rewardText.Text.Replace(" \n", " ");
		foreach (string movie in EtceteraAndroid.Movies) yield return "Movie played: " + movie;
		if (Application.loadedLevelName != "StatisticsScene") yield return "Scene loaded: " + Application.loadedLevelName;
	}
}
