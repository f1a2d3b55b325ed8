/*
 * Runs one level's bunker state and its end. Awake pulls balanced life, energy and auto-defence
 * values, and Start works out the crystal cost of an energy refill from the level number. Each
 * frame, energy regenerates and the bars and buttons refresh. Damage leads to GameLost, while
 * GameWon comes from outside or the debug menu. Both write statistics, commit the crystals gained
 * this level to the save slot, show an end prefab and later load the statistics scene. Alert
 * dialogs for sharing and quitting pause the game and resume it through one-shot event handlers
 * that remove themselves.
 */
using System;
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class PlayerSettingsBehaviour : MonobehaviourSingleton<PlayerSettingsBehaviour> {

    // maximum health of the bunker
    public float _startLife = 100;

    // maximum energy of the bunker
    public float _startEnergy = 100;

    // this will set the autodefence damage base
    public float _autodefence;

    // amount of remaining health
    private float _life;

    // amount of remaining energy
    private float _energy;

    // victory prefab
    public GameObject _levelSuccessPrefab;

    // victory particle effects
    public GameObject _levelSuccessParticles;

    // failure prefab
    public GameObject _levelLostPrefab;

    // show an award object
    private GameObject _gameShowAward;
    
    // show an award object
    public GameObject _gameShowAwardPrefab;

    // the life bar above the car
    public HealthBarBehaviour _lifeBar;

    // the energy bar above the car
    public HealthBarBehaviour _energyBar;

    // level of the specials
    private int _specialsLevel;

    // energy regeneration timer
    private float _regenerationTimer;

    // texts for the currency
    public SpriteText _coinsText, _crystalsText, _levelText;

    // color for the amount of crystals when low
    public Color _lowcrystalscolor;
    
    // base color for the currencies
    private Color _normalcolor = Color.white;

    // gained coins this level
    private int _gainedCoins;

    // gained crystals this level
    private int _gainedCrystals;
    
    // duration how long the level end prefab should be followed
    public float _showSuccessTimer = 3f;

    // seconds to wait before the statistics scene is loaded
    public float _waitTimeBeforeLevelLoad = 8f;
    
    // the bottom right base button
    public UIButton _baseButton;

    // low energy button, full screen
    public UIButton _baseButtonEnergyLow;

    // the initial car of the level
    private BunkerBehaviour _bunker;

    // spell slots shown during level
    private GameObject[] _spellSlots;
    
    // low life texture after damage
    public Texture2D _lowLifeTexture;

    // how much credits to pay to recharge
    private int _crystalRechargeCost = 10;

    // timer for low life
    private float _lowLifeTimer;

    // indicator for using the cheat menu
    public bool _showCheatMenu = false;

    // indicator whether game is finished
    private bool _gameFin;

    // enemies killed on init
    private int _initEnemiesKilled;

    // scale animation status for the currency labels
    private bool _coinsScaleProgress, _crystalsScaleProgress;
    
    // scale delta
    public float _scaleDelta = 0.01f;

    // text to display when a screenshot is taken
    public AlertTextBehaviour _alertTextScreenshot;

    // is game paused
    private bool _gameWasPaused;

    // start position of the buy menu panel
    private Vector3 _buyMenuStartPosition;

    // the panel for buying energy from the middle of the screen
    public GameObject _buyMenu;

    // show debug GUI boolean
    private bool _showDebugGUI;

    /// <summary>
    /// Runs before Start so life, energy and the bars hold real values before any other object
    /// reads or damages them.
    /// </summary>
    public override void Awake() {
        SetupProperties();
    }

    public void Start() {
        // When a previous level is replayed, the slot level is one ahead of the level being
        // played, so it is lowered for the label and for the refill cost.
        int level = UpgradeHelper.GetPlayerSlotSettings()._level;
        if (LevelLoadHelper._playPreviousLevel) {
            level--;
        }
        _levelText.Text = string.Empty + level;
        MonobehaviourSingleton<LevelStatistics>.Instance().Reset();

        _bunker = MonobehaviourSingleton<LevelLoader>.Instance().getCar().GetComponent<BunkerBehaviour>();
        EventAggregator.GetEvent<PlaySoundEvent>().Publish("level_start");

        _spellSlots = MonobehaviourSingleton<LevelLoader>.Instance().GetSpellSlots();
        
        // Integer division makes the cost rise in steps: level 30 costs 10 + 3 = 13, level 65
        // costs 10 + 65/9 = 17, and level 80 costs 10 + 80/8 = 20.
        _crystalRechargeCost = 10 + level / 10;
        
        if (level > 60) {
            _crystalRechargeCost = 10 + level / 9;
        }
        if (level > 70) {
            _crystalRechargeCost = 10 + level / 8;
        }
        
        // Passing zero gains only redraws the currency labels, now that the refill cost is known.
        UpdateValues(0, 0);
        // The kill count at level start is the baseline GameLost compares against to tell whether
        // anything was killed this level.
        _initEnemiesKilled = MonobehaviourSingleton<GlobalStatistics>.Instance().getEnemyKilled();
    }

    public void OnEnable() {
        EventAggregator.GetEvent<CloseBuyMenu>().Subscribe(OnCloseBuyMenu);
    }

    public void OnDisable() {
        EventAggregator.GetEvent<CloseBuyMenu>().Unsubscribe(OnCloseBuyMenu);
    }

    public void Update() {
        RegenerateEnergy();

        // This timer drives only the pulsing of the low-life overlay in OnGUI.
        _lowLifeTimer += Time.deltaTime;

        // do the pumping scale animation on textfields
        if (_crystalsScaleProgress) {
            _crystalsScaleProgress = UpdateScaleAnim(_crystalsText);
        }

        if (_coinsScaleProgress) {
            _coinsScaleProgress = UpdateScaleAnim(_coinsText);
        }
    }
    
    /// <summary>
    /// Shrinks the label by _scaleDelta on every axis each frame and returns true while the x scale
    /// is not exactly 1, so Update keeps calling it until it returns false.
    /// </summary>
    private bool UpdateScaleAnim(SpriteText obj) {
        if (obj.transform.localScale.x != 1f) {
            obj.transform.localScale -= new Vector3(1f, 1f, 1f) * _scaleDelta;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Counts the stored crystals plus those gained this level, the same total the crystal label
    /// shows.
    /// </summary>
    private bool HasEnoughChemicals() {
        return UpgradeHelper.GetPlayerSlotSettings()._gas + _gainedCrystals >= _crystalRechargeCost;
    }

    private void RegenerateEnergy() {
        _regenerationTimer += Time.deltaTime;
 
        // Energy grows by five per second per special level and is capped at the maximum; at
        // special level 2 that is 10 energy per second.
        _energy = Mathf.Min(_startEnergy, _energy + _specialsLevel * Time.deltaTime * 5);
        _energyBar.SetPercentage(_energy / _startEnergy);

        // Button visibility and spell readiness are refreshed only every 0.2 seconds, not every
        // frame.
        if (_regenerationTimer >= 0.2f) {
            _regenerationTimer = 0;

            // While energy is below maximum the full-screen button is hidden and the base button
            // is shown; at full energy it is the other way round.
            if (_energy < _startEnergy) {
                _baseButtonEnergyLow.Hide(true);
                _baseButton.Hide(false);
            } else {
                _baseButtonEnergyLow.Hide(false);
                _baseButton.Hide(true);
            }

            // update skill display
            foreach(GameObject spell in _spellSlots) {
                // The null check and active check skip slots that are destroyed or switched off.
                if (spell && spell.activeInHierarchy) {
                    spell.GetComponent<SpellSlotBehaviour>().DisplayCanLaunch();
                }
            }
        }
    }

    private void SetupProperties() {
        // Fetches fresh balance values first, so the three calls below use the current upgrades.
        // Those calls replace the values set in the inspector.
        BalanceCalculator.regetValues();
        _startLife = BalanceCalculator.calcBunkerLife();
        _startEnergy = BalanceCalculator.calcBunkerEnergy();
        _autodefence = BalanceCalculator.calcBunkerAutodefence();
        _specialsLevel = UpgradeHelper.GetPlayerSlotSettings().GetProperty(UpgradableType.BUNKER_ENERGY).Value;

        _life = _startLife;
        _energy = _startEnergy;

        _lifeBar.SetPercentage(_life / _startLife);
        _energyBar.SetPercentage(_energy / _startEnergy);
    }
    
    public float GetAutoDefenceDamage() {
        return _autodefence;
    }

    public float GetLife() {
        return _life;
    }

    public float GetEnergy() {
        return _energy;
    }

    /// <summary>
    /// Life may drop below zero, but the ratio is clamped at 0, which triggers GameLost; GameLost
    /// returns early after the first call, so further hits do nothing more.
    /// </summary>
    public void DoDamage(float damage) {
        _life -= damage;
        
        float result = _life / _startLife;

        if (result < 0) {
            result = 0;
        }

        _lifeBar.SetPercentage(result);

        if (result == 0) {
            GameLost();
        }
        
        // The bunker gets its damage as a percentage: 40 of 100 life left gives a ratio of 0.4 and
        // SetDamage(60).
        _bunker.SetDamage(100 - (result * 100));
    }

    public void ReduceEnergy(float reduction) {
        _energy -= reduction;
        _energyBar.SetPercentage(_energy / _startEnergy);
    }
    
    /// <summary>
    /// The _gameFin flag makes losing and winning mutually exclusive, and each happens at most once
    /// per level.
    /// </summary>
    private void GameLost() {
        if (_gameFin) {
            return;
        }

        _gameFin = true;

        EventAggregator.GetEvent<PlaySoundEvent>().Publish("level_failed");
        
        RemoteEventLogger.LogEvent(
            "DinoDefender", 
            "info", 
            "Game Lost", 
            "Level " + UpgradeHelper.GetPlayerSlotSettings()._level + " failed", 
            SystemInfo.deviceUniqueIdentifier
        );
        
        PauseGame();

        // The end sequence runs in this order: pause, bunker death, end prefab and delayed scene
        // load, then statistics, then the save in GameFinished.
        MonobehaviourSingleton<LevelLoader>.Instance().getCar().GetComponent<WallBehaviour>().Die();

        ShowEndGameText(Language.Get("You were eaten!"), false);
        
        MonobehaviourSingleton<LevelStatistics>.Instance().SetLevel(UpgradeHelper.GetPlayerSlotSettings()._level);
        // Retries are counted on the slot and written to disk by SaveSlot in GameFinished.
        UpgradeHelper.GetPlayerSlotSettings()._retries++;
        MonobehaviourSingleton<GlobalStatistics>.Instance().incLevelFailed();
        // check if player unlocked dino stuff this level
        if (MonobehaviourSingleton<GlobalStatistics>.Instance().getEnemyKilled() > _initEnemiesKilled) {
            MonobehaviourSingleton<LevelStatistics>.Instance().SetHasKilledSomething(true);
        }

        GameFinished();
    }

    public void GameWon() {
        if (_gameFin) {
            return;
        }

        _gameFin = true;

        RemoteEventLogger.LogEvent(
            "DinoDefender", 
            "info", 
            "Game Won", 
            "Level " + UpgradeHelper.GetPlayerSlotSettings()._level + " finished", 
            SystemInfo.deviceUniqueIdentifier
        );
        
        // Started by name, so StopCoroutine("DoGameWon") can stop it.
        StartCoroutine("DoGameWon");
    }

    private IEnumerator DoGameWon() {
        EventAggregator.GetEvent<PlaySoundEvent>().Publish("level_succesful");

        // success visual and sound feedback takes a short while
        yield return new WaitForSeconds(1.2f);

        PauseGame();
        
        MonobehaviourSingleton<LevelLoader>.Instance().getCar().GetComponent<WallBehaviour>().Win();
        ShowEndGameText(Language.Get("You survived!"), true);

        MonobehaviourSingleton<LevelStatistics>.Instance().SetLevel(UpgradeHelper.GetPlayerSlotSettings()._level);
        MonobehaviourSingleton<LevelStatistics>.Instance().SetHasKilledSomething(true);

        // A replayed earlier level does not move the player's progress forward.
        if (!LevelLoadHelper._playPreviousLevel) {
            UpgradeHelper.GetPlayerSlotSettings()._level++;
        }
        
        MonobehaviourSingleton<GlobalStatistics>.Instance().incLevelSuccess();
        GameFinished();
    }

    /// <summary>
    /// Crystals gained during play live only in _gainedCrystals. They reach the stored slot value
    /// and are saved only here, so leaving by the back button does not add them.
    /// </summary>
    private void GameFinished() {
        MonobehaviourSingleton<GlobalStatistics>.Instance().SaveStatistics();
        // save vars
        MonobehaviourSingleton<LevelStatistics>.Instance().SetLife(_life);
        MonobehaviourSingleton<LevelStatistics>.Instance().SetLifeinit(_startLife);
        MonobehaviourSingleton<LevelStatistics>.Instance().SaveStatistics();

        UpgradeHelper.GetPlayerSlotSettings()._gas += _gainedCrystals;
        UpgradeHelper.SaveSlot();
    }

    /// <summary>
    /// Adds the gains and redraws both labels. The crystal label shows the total followed by the
    /// refill cost in brackets, for example "25 (13)", and is coloured when the total is below the
    /// cost.
    /// </summary>
    public void UpdateValues(int coins, int crystals) {
        _gainedCoins += coins;
        _gainedCrystals += crystals;

        // set coins
        _coinsText.Text = string.Empty + (UpgradeHelper.GetPlayerSlotSettings()._coins + _gainedCoins);
        _crystalsText.Text = string.Empty + 
            (UpgradeHelper.GetPlayerSlotSettings()._gas + _gainedCrystals) + 
            " (" + _crystalRechargeCost + ")"
        ;

        // if you have not enough crystals, highlight color
        if (UpgradeHelper.GetPlayerSlotSettings()._gas + _gainedCrystals >= _crystalRechargeCost) {
            _crystalsText.SetColor(_normalcolor);
        } else {
            _crystalsText.SetColor(_lowcrystalscolor);
        }

        // Only positive gains trigger the pop-up scale effect; spending or a plain refresh leaves
        // the labels still.
        if (coins > 0) {
            StartCoroutine("DoScaleAnimation", _coinsText);
        }
        if (crystals > 0) {
            StartCoroutine("DoScaleAnimation", _crystalsText);
        }
    }

    /// <summary>
    /// Resets the scale to 1, then tweens from 1.3 back to the current scale over 0.4 seconds.
    /// </summary>
    private void DoScaleAnimation(SpriteText textobj) {
        textobj.transform.localScale = new Vector3(1f, 1f, 1f);
        HOTween.From(
            textobj.transform,
            0.4f,
            "localScale",
            new Vector3(1.3f, 1.3f, 1f), 
            false
        );
    }
    
    public void PauseGame() {
        MonobehaviourSingleton<LevelLoader>.Instance().pauseGame(true);
    }

    public void ResumeGame() {
        MonobehaviourSingleton<LevelLoader>.Instance().pauseGame(false);
        LoadingIndicatorHelper.HideIndicator();
    }

    public void TogglePauseGame() {
        if (MonobehaviourSingleton<LevelLoader>.Instance().IsPaused()) {
            MonobehaviourSingleton<LevelLoader>.Instance().pauseGame(false);
        } else {
            MonobehaviourSingleton<LevelLoader>.Instance().pauseGame(true);
        }  
    }

    // share screenshot on fb
    public void ShareScreenshot() {
        // Shows a toast and returns without pausing when there is no network.
        if(Application.internetReachability == NetworkReachability.NotReachable) {
             EtceteraAndroid.showToast( Language.Get("Not connected"), true );
            return;
        }
        
        PauseGame();

        // Both handlers are static events of the alert manager, so each is removed after use to
        // keep later dialogs from calling them.
        EtceteraAndroidManager.alertCancelledEvent += OnShareScreenshotCancelled;
        EtceteraAndroidManager.alertButtonClickedEvent += OnShareScreenshot;
        EtceteraAndroid.showAlert(
            Language.Get("Take Screenshot"), Language.Get("Do you want to take a scrennshot and share it on Facebook?"), Language.Get("Yes"), Language.Get("No")
        );
    }

    private void OnShareScreenshotCancelled() {
        ResumeGame();
        EtceteraAndroidManager.alertCancelledEvent -= OnShareScreenshotCancelled;
        EtceteraAndroidManager.alertButtonClickedEvent -= OnShareScreenshot;
    }

    public void OnShareScreenshot(string param) {
        EtceteraAndroidManager.alertCancelledEvent -= OnShareScreenshotCancelled;
        EtceteraAndroidManager.alertButtonClickedEvent -= OnShareScreenshot;

        // The dialog's buttons carry localized labels, so the answer is compared with the
        // localized "Yes".
        if (param == Language.Get("Yes")) {
            LoadingIndicatorHelper.ShowIndicator(string.Empty, "Loading...");

            FBInitGlobal.CallFBInit();
            // When not logged in, this starts the login and resumes at once, without a screenshot;
            // the player has to ask again after logging in.
            if (!FB.IsLoggedIn) {
                EnsureFbLoggedin();
                ResumeGame();
                return;
            }
            StartCoroutine(TakeScreenshot());
        } else {
            ResumeGame();
        }
    }

    /// <summary>
    /// Starts a login with an empty permission scope only when needed, and always returns true.
    /// </summary>
    public bool EnsureFbLoggedin(string wherefrom = "") {
        if (!FB.IsLoggedIn) {
            FB.Login(string.Empty, LoginCallback);
        }
        return true;
    }

    private void LoginCallback(FBResult result) {
        if (FB.IsLoggedIn) {
            // After a successful login this requests the user's id, first name and up to 500
            // friends, and checks the posting permission. The game resumes whether or not the
            // login succeeded.
            FB.API("/me?fields=id,first_name,friends.limit(500).fields(first_name,id)", Facebook.HttpMethod.GET, FBInitGlobal.APICallback);
            FBInitGlobal.CheckPostPermission();

            // The user has just logged in with FB, ensure push notification privilege
            PushNotificationService.MyPermissionLoggedInFB();
        }
        ResumeGame();
    }
    
    /// <summary>
    /// Shows the confirmation text only when the upload reports no error.
    /// </summary>
    private void ScreenshotCallback(FBResult result) {
        ResumeGame();
        LoadingIndicatorHelper.HideIndicator();
        
        if (result.Error == null) {
            _alertTextScreenshot.Show();
        }
    }

    private IEnumerator TakeScreenshot() {
        // Waiting for the end of the frame lets ReadPixels copy the fully rendered screen, not a
        // half-drawn one.
        yield return new WaitForEndOfFrame();

        var width = Screen.width;
        var height = Screen.height;
        // RGB24 without mipmaps stores no alpha, which the PNG does not need.
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        byte[] screenshot = tex.EncodeToPNG();
        Destroy(tex);

        WWWForm wwwForm = new WWWForm();

        wwwForm.AddBinaryData("image", screenshot, "DinoBunkerDefense.png");
        wwwForm.AddField(
            "message", 
            "Great moment in Dino Defender: Bunker Battles!" + 
                " https://play.google.com/store/apps/details?id=com.Rennetra.DinoDefender"
        );

        // Uploads the PNG as a photo with the message above; ScreenshotCallback handles the result
        // later.
        FB.API("me/photos", Facebook.HttpMethod.POST, ScreenshotCallback, wwwForm);

        // The game is resumed right after the request is sent, without waiting for the upload to
        // finish.
        ResumeGame();
    }

    // show victory or lose prefab
    public void ShowEndGameText(string gameEndText, bool survived) {
        if (survived) {
            // End prefabs and fireworks spawn at z = -20 so they appear in front of the level.
            Instantiate(_levelSuccessPrefab, new Vector3(0, 1, -20), Quaternion.identity);
            StartCoroutine("DoSpawnFireworks");
        } else {
            Instantiate(_levelLostPrefab, new Vector3(0, 1, -20), Quaternion.identity);
        }
        
        // automatically load next scene after x seconds
        StartCoroutine("DoLevelStart");
    }

    /// <summary>
    /// Spawns five particle bursts 0.25 seconds apart, each at a random x and y between -5 and 5.
    /// </summary>
    private IEnumerator DoSpawnFireworks() {
        Instantiate(
            _levelSuccessParticles, 
            new Vector3(UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f), -20), 
            Quaternion.identity
        );
        
        yield return new WaitForSeconds(0.25f);

        Instantiate(
            _levelSuccessParticles, 
            new Vector3(UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f), -20), 
            Quaternion.identity
        );
        
        yield return new WaitForSeconds(0.25f);
        
        Instantiate(
            _levelSuccessParticles, 
            new Vector3(UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f), -20), 
            Quaternion.identity
        );
        
        yield return new WaitForSeconds(0.25f);

        Instantiate(
            _levelSuccessParticles, 
            new Vector3(UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f), -20), 
            Quaternion.identity
        );
        
        yield return new WaitForSeconds(0.25f);

        Instantiate(
            _levelSuccessParticles, 
            new Vector3(UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f), -20), 
            Quaternion.identity
        );
    }
    
    // wait a while, then load the statistics scene
    public IEnumerator DoLevelStart() {
        // With the default of 8 seconds, the end prefab stays on screen that long before the
        // statistics scene loads.
        yield return new WaitForSeconds(_waitTimeBeforeLevelLoad);
        LoadingIndicatorHelper.ShowIndicator(string.Empty, "Loading...");

        Application.LoadLevel("StatisticsScene");
    }

    // show a overlay asking whether the player really wants to exit level
    public void OnBackButton() {
        // Remembers whether the game was already paused, so closing the dialog restores that state
        // instead of always resuming.
        _gameWasPaused = MonobehaviourSingleton<LevelLoader>.Instance().IsPaused();
        PauseGame();

        EtceteraAndroidManager.alertButtonClickedEvent += OnOnBackDone;
        EtceteraAndroid.showAlert(
            Language.Get("Quit Level"), 
            Language.Get("Do you really want to quit the level?"), 
            Language.Get("yes"), 
            Language.Get("no")
        );
    }

    private void OnOnBackDone(string param) {
        MonobehaviourSingleton<LevelLoader>.Instance().pauseGame(_gameWasPaused);
        EtceteraAndroidManager.alertButtonClickedEvent -= OnOnBackDone;

        // A confirmed quit saves the global statistics and loads the upgrade scene without calling
        // GameFinished.
        if (param == Language.Get("yes")) {
            MonobehaviourSingleton<GlobalStatistics>.Instance().SaveStatistics();
            Application.LoadLevel("UpgradeScene");
        }
    }

    // refill energy when the low energy button is clicked
    public void OnLowEnergyButton() {
        LoggerManager.Info("onlowenergybutton");
        _energy = _startEnergy;
        
        _energyBar.SetPercentage(_energy / _startEnergy);
        
        // Refills energy without checking the crystal total, and takes one gained crystal off
        // through UpdateValues.
        UpdateValues(0, -1);
    }

    // use up all crystals in the normal regen button
    public void OnUseCrystals() {
        // lets not use crystals if we don't need to.
        if (_energy + 0.05 >= _startEnergy) {
            return;
        }
        // get gas at begin of level (non changed)
        int gas = UpgradeHelper.GetPlayerSlotSettings()._gas;
        
        // drop down on use crystal (using already earned crystals only)
        if (gas + _gainedCrystals <= _crystalRechargeCost - 1) {
            //gamelog
            RemoteEventLogger.LogEvent("DinoDefender", "info", "Player needs to buy Crystals for Bunker Energy", UpgradeHelper.GetPlayerSlotSettings()._level.ToString(), SystemInfo.deviceUniqueIdentifier);
        } else {
            // gamelog
            RemoteEventLogger.LogEvent("DinoDefender", "info", "Player uses Crystal for Bunker Energy", UpgradeHelper.GetPlayerSlotSettings()._level.ToString(), SystemInfo.deviceUniqueIdentifier);
            ConsumeGas();

            _energy = _startEnergy;

            _energyBar.SetPercentage(_energy / _startEnergy);
            
            UpdateValues(0, 0);
            // Saves at once, since ConsumeGas may already have lowered the stored crystal count.
            UpgradeHelper.SaveSlot();
            EventAggregator.GetEvent<PlaySoundEvent>().Publish("use_crystal");
        }
    }

    // use up crystals
    private void ConsumeGas() {
        // Crystals gained this level are used first, and any shortfall comes from the stored
        // count. With 4 gained and a cost of 13, the gained count ends at 0 and the stored count
        // drops by 9.
        _gainedCrystals -= _crystalRechargeCost;
        if (_gainedCrystals < 0) {
            UpgradeHelper.GetPlayerSlotSettings()._gas += _gainedCrystals;
            _gainedCrystals = 0;
        }
    }

    private void OpenBuyMenu() {
    }

    // close buy menu and resume game
    private void OnCloseBuyMenu(int unused) {
        UpdateValues(0, 0);
        MonobehaviourSingleton<LevelLoader>.Instance().pauseGame(_gameWasPaused);
        _buyMenu.SetActive(false);
    }

    // draws the low life overlay and the debug menu
    public void OnGUI() {
        float result = _life / _startLife;
        // The overlay only appears below 30% life: at 15% life, low = (0.3 - 0.15) / 0.3 = 0.5,
        // and it reaches 1 at zero life.
        float low = Math.Max(0, 1f - result - 0.7f) / 0.3f;

        if (low > 0.01f) {
            // A slow sine wave makes the alpha pulse between 0.55 and 1.15 times the base value.
            low *= Mathf.Sin(_lowLifeTimer * 0.5f) * 0.3f + 0.85f;
            Color before = GUI.color;
            GUI.color = new Color(1, 1, 1, low);
            
            GUI.DrawTexture(new Rect(0, 0, ((float)Screen.width), ((float)Screen.height)), _lowLifeTexture);

            // Restores the previous colour so later GUI drawing is not tinted.
            GUI.color = before;
        }

        // for different displays
        Matrix4x4 saveMat = GUI.matrix;
        // Maps a 480 by 320 layout onto the real screen; on a 960 by 640 screen every debug button
        // is drawn at twice its size.
        Matrix4x4 scaleMat = Matrix4x4.TRS(
            Vector3.zero,
            Quaternion.identity,
            new Vector3(((float)Screen.width) / 480, ((float)Screen.height) / 320, 1f)
        );
        GUI.matrix = scaleMat;

        // debug cheat menu
        if (GardaDexDebugSettings._isDebug && _showCheatMenu) {
            if (!_showDebugGUI) {
                if (GUI.Button(new Rect(0, 100, 150, 30), "Show Debug Menu")) {
                   _showDebugGUI = true;
                }
            } else {
                if (GUI.Button(new Rect(0, 0, 100, 30), "Close")) {
                    _showDebugGUI = false;
                }
                if (GUI.Button(new Rect(0, 40, 100, 30), "Win Level")) {
                    GameWon();
                }
                if (GUI.Button(new Rect(0, 70, 100, 30), "Loose Level")) {
                    GameLost();
                }
            }
            
        }

        // The saved matrix is restored, so other OnGUI code draws without this scaling.
        GUI.matrix = saveMat;
    }
}
