/*
 * Builds a level scene when the singleton wakes. Awake reads the player slot, picks the level
 * number, looks up its OneLevelSetting, and spawns the floor, car, minions, specials, tutorials,
 * main weapon, three spells with their slots, and the music. Spawned behaviours receive this
 * loader through setLevelLoader and later query it for spawn timings, settings and the spawned
 * objects. The getters depend on Awake having run, because _oneLevelSetting and the spawned
 * instances are only set there. It also adds up paused seconds between pauseGame transitions.
 */
using UnityEngine;

using System.Collections.Generic;


public static class LevelLoadHelper {
    /// <summary>
    /// Awake reads this static flag. When it is true, the level one below the slot's saved level is
    /// loaded.
    /// </summary>
    public static bool _playPreviousLevel = false;

}
public class LevelLoader : MonobehaviourSingleton<LevelLoader> {
    private int _levelSelect;
    private int _slotNr;


    /// <summary>
    /// Floor prefabs, indexed by the level setting's _background value.
    /// </summary>
    public GameObject[] _floors;
    private GameObject _floor;
    public Transform _floorPlaceholder;

    /// <summary>
    /// This starts as the prefab, and Awake replaces it with the spawned instance. _specials,
    /// _tutorials and _spellMarker work the same way.
    /// </summary>
    public GameObject _minions;
    public Transform _minionsPlaceholder;
    public GameObject _tutorials;

    /// <summary>
    /// Awake always spawns element 0 of this array.
    /// </summary>
    public GameObject[] _car;
    /// <summary>
    /// Awake overwrites this placeholder with the spawned car, so getCar returns the car instance.
    /// </summary>
    public GameObject _carPlaceholder;

    private GameObject _mainWeapon;
    public GameObject[] _weapons;
    public Transform _mainWeaponPlaceholder;

    public GameObject _specials;
    public Transform _specialsPlaceholder;

    public HumanControllerBehaviour _humanControllerBehaviour;

    /// <summary>
    /// Spell prefabs in the order Awake uses them: 0 grenade, 1 gas, 2 tazer. _spellSlots follows
    /// the same order.
    /// </summary>
    public GameObject[] _spells;
    public GameObject _lockedSpell;
    private GameObject _spellGrenade;
    public Transform _spellGrenadePlaceholder;
    private GameObject _spellGas;
    public Transform _spellGasPlaceholder;
    private GameObject _spellTazer;
    public Transform _spellTazerPlaceholder;

    public GameObject[] _spellSlots;

    /// <summary>
    /// A single marker instance is created in Awake and shared by all three spells.
    /// </summary>
    public GameObject _spellMarker;

    public Transform _enemiesWalkTarget;


    private bool _paused;

    /// <summary>
    /// Indexed by each spawn's _dinoBucket. Index 3 is also used by GetRandomSpawnPosition.
    /// </summary>
    public GameObject[] _minionSpawnSlots;

    /// <summary>
    /// getSpecialsTiming reads mines from index 0 upward and traps from index 3 upward.
    /// </summary>
    public GameObject[] _specialSpawnSlots;
    public GameObject _gameCriticalText;
    public GameObject _progressBar;

    public GameObject _autoDefAnimParticles;

    public GameObject[] _bigSpellBuckets;

    private PlayerSlotSettings _playerSlotSettings;


    private BalanceSettings _balanceSettings;
    private OneLevelSetting _oneLevelSetting;

    /// <summary>
    /// _pausedTimeStamp holds the Time.time at which the current pause began. _sumPausedSeconds
    /// holds the total of all finished pauses.
    /// </summary>
    private float _pausedTimeStamp;
    private float _sumPausedSeconds;


    public TextAsset _dummyLevels;
    public TextAsset _dummyBalance;

    #region Spell slots

    private GameObject _spellSlot1;
    private GameObject _spellSlot2;
    private GameObject _spellSlot3;

    #endregion

    /// <summary>
    /// One music prefab is chosen for each block of five levels.
    /// </summary>
    public GameObject[] _musics;
    protected GameObject _music;

    

    /// <summary>
    /// How many full passes through the level list the chosen level number goes past. Set in
    /// LoadLevel.
    /// </summary>
    private int _replayAmount;


    public override void Awake()
    {
        _pausedTimeStamp = 0;

        _balanceSettings = BalanceManager.GetBalanceSettings();




        _playerSlotSettings = UpgradeHelper.GetPlayerSlotSettings();

        _levelSelect = _playerSlotSettings._level;
        if(LevelLoadHelper._playPreviousLevel){
            // Only the field is lowered here. The slot's stored _level is not changed.
            _levelSelect--;
        }
        _slotNr = _playerSlotSettings._slotNr;


        // LoadLevel must run first because the floor choice below reads
        // _oneLevelSetting._background.
        LoadLevel(_levelSelect);

        int car =0;


        int selectedGrenade = _playerSlotSettings._selectedGrenade;
        int selectedTazer = _playerSlotSettings._selectedTazer;
        int selectedPoison = _playerSlotSettings._selectedPoison;

        int floor = _oneLevelSetting._background;

        // Each Instantiate call copies a prefab at its placeholder's position and rotation.
        _floor = Instantiate(_floors[floor], _floorPlaceholder.transform.position, _floorPlaceholder.transform.rotation) as GameObject;



        _carPlaceholder = Instantiate(_car[car], _carPlaceholder.transform.position, _carPlaceholder.transform.rotation) as GameObject;

        _minions = Instantiate(_minions, _minionsPlaceholder.transform.position, _minionsPlaceholder.transform.rotation) as GameObject;
        // Gives the spawned minions a back reference to this loader. Specials and tutorials get
        // the same below.
        _minions.GetComponent<MinionsBehaviour>().setLevelLoader(this);

        _specials = Instantiate(_specials, _specialsPlaceholder.transform.position, _specialsPlaceholder.transform.rotation) as GameObject;
        _specials.GetComponent<SpecialsBehaviour>().setLevelLoader(this);

        _tutorials = (GameObject)Instantiate(_tutorials);
        _tutorials.GetComponent<TutorialsBehaviour>().setLevelLoader(this);


        //weapons
        _mainWeapon = Instantiate(_weapons[0], _mainWeaponPlaceholder.transform.position, _mainWeaponPlaceholder.transform.rotation) as GameObject;
        // The main weapon is always _weapons[0], and the human controller receives the instance.
        _humanControllerBehaviour.setMainWeapon(_mainWeapon);



        _spellGrenade = Instantiate(_spells[0], _spellGrenadePlaceholder.transform.position, _spellGrenadePlaceholder.transform.rotation) as GameObject;
        // The marker spawns at the grenade placeholder and is assigned to each of the three
        // spells.
        _spellMarker = Instantiate(_spellMarker, _spellGrenadePlaceholder.transform.position, _spellGrenadePlaceholder.transform.rotation) as GameObject;
        
        _spellGrenade.GetComponent<SpellBehaviour>()._marker = _spellMarker;
        // Each spell and its slot get the same strength, taken from the slot's selected level for
        // that spell.
        _spellGrenade.GetComponent<SpellBehaviour>().SetStrength(selectedGrenade);
        _spellSlot1 = Instantiate(_spellSlots[0], _spellGrenadePlaceholder.transform.position, _spellGrenadePlaceholder.transform.rotation) as GameObject;
        _spellSlot1.GetComponent<SpellSlotBehaviour>()._spell = _spellGrenade.GetComponent<SpellBehaviour>();
        _spellSlot1.GetComponent<SpellSlotBehaviour>().SetStrength(selectedGrenade);
        
        _spellGas = Instantiate(_spells[1], _spellGasPlaceholder.transform.position, _spellGasPlaceholder.transform.rotation) as GameObject;
        _spellGas.GetComponent<SpellBehaviour>()._marker = _spellMarker;
        _spellGas.GetComponent<SpellBehaviour>().SetStrength(selectedPoison);
        _spellSlot2 = Instantiate(_spellSlots[1], _spellGasPlaceholder.transform.position, _spellGasPlaceholder.transform.rotation) as GameObject;
        _spellSlot2.GetComponent<SpellSlotBehaviour>()._spell = _spellGas.GetComponent<SpellBehaviour>();
        _spellSlot2.GetComponent<SpellSlotBehaviour>().SetStrength(selectedPoison);
        
        _spellTazer = Instantiate(_spells[2], _spellTazerPlaceholder.transform.position, _spellTazerPlaceholder.transform.rotation) as GameObject;
        _spellTazer.GetComponent<SpellBehaviour>()._marker = _spellMarker;
        _spellTazer.GetComponent<SpellBehaviour>().SetStrength(selectedTazer);
        _spellSlot3 = Instantiate(_spellSlots[2], _spellTazerPlaceholder.transform.position, _spellTazerPlaceholder.transform.rotation) as GameObject;
        _spellSlot3.GetComponent<SpellSlotBehaviour>()._spell = _spellTazer.GetComponent<SpellBehaviour>();
        _spellSlot3.GetComponent<SpellSlotBehaviour>().SetStrength(selectedTazer);
        
        
        // Uses _levelSelect before any wrap, because LoadLevel changes only its own copy of the
        // number. For example, with 3 music prefabs level 7 gives 7 / 5 = 1, so index 1, and level
        // 16 gives 3 % 3, so index 0.
        GameObject orgMusic = _musics[(_levelSelect / 5) % _musics.Length];

        _music = (GameObject)Instantiate(orgMusic, Vector3.zero, Quaternion.identity);

        // Warms up all loaded shaders during setup rather than on their first use.
        Shader.WarmupAllShaders();
    }

    public AudioSource GetCurLevelMusic() {
        return _music.GetComponent<AudioSource>();
    }
    public GameObject GetCurLevelMusicObject() {
        return _music;
    }

    /// <summary>
    /// Wraps the level number over the list size. With 20 levels, level 45 gives _replayAmount 2
    /// and looks up level 5. If the settings are null, or no entry matches, _oneLevelSetting stays
    /// unset.
    /// </summary>
    private void LoadLevel(int levelSelect) {
        LevelsSettings sets = GoogleLevelManager.GetLevelSettings();
        
        if(sets != null)
        { 
            int maxLevel = sets._levelSettings.Count -1;
            _replayAmount = levelSelect/(maxLevel+1);
            if(_replayAmount > 0){
                levelSelect %= maxLevel+1;
            }
            // This loop only checks that a match exists. findProperLevel repeats the search and
            // returns the first entry whose _level matches, even when there are duplicates.
            foreach(OneLevelSetting lev in sets._levelSettings) {
                if(lev._level == levelSelect) {
                    _oneLevelSetting = findProperLevel(sets, levelSelect);
                }
            }
        } else {
        }
    }
    protected OneLevelSetting findProperLevel(LevelsSettings sets,int levelSelect) {
        foreach(OneLevelSetting lev in sets._levelSettings) {
            if(lev._level == levelSelect) {
                return lev;
            }
        }
        // Reached only when no entry has that _level. It then indexes the list by position.
        return sets._levelSettings[levelSelect];
    }
    public int GetReplayAmount() {
        return _replayAmount;
    }
    public GameObject[] getBigSpellBuckets() {
        return _bigSpellBuckets;
    }
    public GameObject getAutoDefAnimParticles() {
        return _autoDefAnimParticles;
    }

    public OneLevelSetting getOneLevelSetting() {
        return _oneLevelSetting;
    } 

    public BalanceSettings getBalanceSettings() {
        return _balanceSettings;
    }

    /// <summary>
    /// Builds one entry per dino spawn, copying its id and spawn time. Its bucket number is turned
    /// into a spawn slot object, so bucket 2 becomes _minionSpawnSlots[2].
    /// </summary>
    public MinionSpawnProperites[] getSpawnTiming() {

        int count = _oneLevelSetting._dinoSpawns.Count;
        MinionSpawnProperites[] list = new MinionSpawnProperites[count];

        int spawnSlot = 0;

        for(int i = 0 ; i < count ; i++) {
            list[i] = new MinionSpawnProperites();
            list[i]._minionId = _oneLevelSetting._dinoSpawns[i]._dinoId;
            list[i]._minionSpawnTime = _oneLevelSetting._dinoSpawns[i]._dinoSpawntime;
            spawnSlot = _oneLevelSetting._dinoSpawns[i]._dinoBucket;
            list[i]._minionSpawnSlot = _minionSpawnSlots[spawnSlot];
        }

        return list;
    }

    public int getSavegameNumber() {
        return _playerSlotSettings._slotNr;
    }

    public PlayerSlotSettings getPlayerSlotSettings() {
        return _playerSlotSettings;
    }

    public int getMinionCount() {
        return _oneLevelSetting._dinoSpawns.Count;
    }

    public Vector3 GetRandomSpawnPosition() {
        // Always returns the position of spawn slot 3.
        return _minionSpawnSlots[3].transform.position;
    }

    public int GetSlotNr() {
        return _slotNr;
    }

    //define it by userslot
    public MinionSpawnProperites[] getSpecialsTiming() {
        // Seven entries: mines start at index 0 and traps at index 3. The extra counts come from
        // PlayerPrefs keys that depend on the slot number.
        MinionSpawnProperites[] list = new MinionSpawnProperites[7];

        int minesAmount = 0;
        int trapsAmount = 0;

        // Slot numbers other than 0 to 2 leave both amounts at 0.
        switch(_slotNr) {
            case 0:
                minesAmount = PlayerPrefs.GetInt(StatisticsLoaderBehaviour.EXTRA_MINES_0,0);
                trapsAmount = PlayerPrefs.GetInt(StatisticsLoaderBehaviour.EXTRA_TRAPS_0,0);
                break;
            case 1:
                minesAmount = PlayerPrefs.GetInt(StatisticsLoaderBehaviour.EXTRA_MINES_1,0);
                trapsAmount = PlayerPrefs.GetInt(StatisticsLoaderBehaviour.EXTRA_TRAPS_1,0);
                break;
            case 2:
                minesAmount = PlayerPrefs.GetInt(StatisticsLoaderBehaviour.EXTRA_MINES_2,0);
                trapsAmount = PlayerPrefs.GetInt(StatisticsLoaderBehaviour.EXTRA_TRAPS_2,0);
                break;
            default:
                break;
        }

        // Levels 0 and 1 spawn no extra mines or traps whatever is stored. This check uses the
        // number after the previous-level step but before wrapping.
        if(_levelSelect <=1) {
            minesAmount = 0;
            trapsAmount = 0;
        }

        buildSpecialsType(0, minesAmount, 0, list);
        buildSpecialsType(3, trapsAmount, 2, list);

        return list;
    }
    /// <summary>
    /// Fills startIndex up to startIndex + amount - 1 with the special, using time 0 and special
    /// spawn slot i. Then it marks indices from startIndex + 3 down to startIndex + amount as empty
    /// with id -1. For example, mines 2 and traps 1 give: 0 and 1 mines, 2 and 3 empty, then 3
    /// overwritten by a trap, and 4 to 6 empty. With amounts from 0 to 3, each of the seven entries
    /// gets set.
    /// </summary>
    private void buildSpecialsType(int startIndex, int amount, int specialId, MinionSpawnProperites[] spawnTiming) {
        for(int i = startIndex ; i < startIndex+amount; i++) {
            spawnTiming[i] = new MinionSpawnProperites();
            spawnTiming[i]._minionId = specialId;
            spawnTiming[i]._minionSpawnTime = 0;
            spawnTiming[i]._minionSpawnSlot = _specialSpawnSlots[i];
        }
        for(int i = (startIndex+3) ; i >= (startIndex+ amount); i--) {
            spawnTiming[i] = new MinionSpawnProperites();
            spawnTiming[i]._minionId = -1;
        }
    }

    public int getSpecialsCount() {
        return _oneLevelSetting._specialSpawns.Count;
    }

    public string getStoryText() {
        return _oneLevelSetting._storytext;
    }

    public Transform getSpecialsPosition() {
        return _specialsPlaceholder;
    }

    public Transform getMinionsPosition() {
        return _minionsPlaceholder;
    }

    void Update() {

    }

    public GameObject getMinions() {
        return _minions;
    }
    public void setMinionsPosition(Transform trans) {
        _minions.transform.position = trans.position;
    }

    public GameObject getCar() {
        return _carPlaceholder;
    }

    public GameObject getMainWeapon() {
        return _mainWeapon;
    }

    public GameObject getSpecials() {
        return _specials;
    }
    public void setSpecialsPosition(Transform trans) {
        _specials.transform.position = trans.position;
    }

    /// <summary>
    /// Only real transitions count, so a repeated pauseGame(true) keeps the first timestamp. For
    /// example, pausing at 10 s and resuming at 14 s adds 4 to the total.
    /// </summary>
    public void pauseGame(bool pause) {
        if(pause && !_paused) {
            _pausedTimeStamp = Time.time;
        } else if(!pause && _paused) {
            _sumPausedSeconds += Time.time  - _pausedTimeStamp;
        }

        _paused = pause;
    }
    public float getPausedTime() {
        return _sumPausedSeconds;
    }
    public bool IsPaused() {
        return _paused;
    }

    public GameObject GetProgressBar() {
        return _progressBar;
    }

    public GameObject[] GetSpellSlots() {
        // Builds a new array on each call, in spell order grenade, gas, tazer.
        GameObject[] slots = new GameObject[3];
        slots[0] = _spellSlot1;
        slots[1] = _spellSlot2;
        slots[2] = _spellSlot3;

        return slots;
        
    }

    public List<Tutorial>  GetTutorials() {
        return _oneLevelSetting._tutorials;
    }
}
