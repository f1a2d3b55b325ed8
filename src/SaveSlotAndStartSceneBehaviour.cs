/*
 * Starts a game from a save slot. It cancels start ads, reads the slot from the "playerSlot"
 * parameter, and raises the slot's level to at least 1 before saving it. It then starts the intro
 * scene for level 1, or the regular scene otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SaveSlotAndStartSceneBehaviour : MonoBehaviour
{
    public string _scene;

    public string _introScene;

    public List<LevelChangeParameters> _parameters;

    public StartQuitInterstitialManager _startQuitAds;

    public void OnPressed()
    {
        if (_startQuitAds != null)
        {
            _startQuitAds.CancelAds();
        }

        int slot = Int32.Parse(_parameters.FirstOrDefault(x => x._key == "playerSlot")._value);

        PlayerSettingsManagerBehaviour playerSettingsManagerBehaviour = (PlayerSettingsManagerBehaviour)FindObjectOfType(typeof(PlayerSettingsManagerBehaviour));

        // A new slot at level 0 is saved as level 1, so it counts as started and goes to the
        // intro. A slot already at level 1 also gets the intro.
        if (playerSettingsManagerBehaviour.GetSlot(slot)._level < 1)
        {
            playerSettingsManagerBehaviour.GetSlot(slot)._level = 1;
        }

        playerSettingsManagerBehaviour.SaveSlot(slot);

        MenuManagerBehaviour menuManager = (MenuManagerBehaviour)FindObjectOfType(typeof(MenuManagerBehaviour));

        // The list is a persistent field, so the old "fromScene" entry is removed first to keep
        // one entry across repeated presses.
        _parameters.RemoveAll(x => x._key == "fromScene");
        _parameters.Add(new LevelChangeParameters("fromScene", Application.loadedLevelName));

        if (playerSettingsManagerBehaviour.GetSlot(slot)._level == 1)
        {
            menuManager.StartScene(_introScene, _parameters);

            return;
        }

        menuManager.StartScene(_scene, _parameters);
    }
}
