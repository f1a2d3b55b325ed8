/*
 * Shows one save slot's summary and handles deleting it. SetupSlot reads the slot from the scene's
 * player settings manager. It shows either new-game or continue elements with stage, coins, gas
 * and retries, and marks a hardcore run when loaded level data exists. DeleteSlot asks for
 * confirmation through a native alert, deletes on "Yes", and then refreshes the display.
 */
using UnityEngine;

public class SlotActivationBehaviour : MonoBehaviour
{
    public int _slotId;
    public GameObject _newGameElements;
    public GameObject _continueGameElements;

    public GameObject _hardcoreGameElements;

    public SpriteText _textStage;
    public SpriteText _textCoins;
    public SpriteText _textGas;
    public SpriteText _textRetries;

    public void SetupSlot()
    {
        PlayerSettingsManagerBehaviour playerSettingsManager = (PlayerSettingsManagerBehaviour)FindObjectOfType(typeof(PlayerSettingsManagerBehaviour));

        PlayerSlotSettings slotSettings = playerSettingsManager.GetSlot(_slotId);

        LevelsSettings levelSettings = GoogleLevelManager.GetLevelSettings();

        // Level 0 marks an unused slot, so its continue texts are not updated.
        if (slotSettings._level == 0)
        {
            _newGameElements.SetActive(true);
            _continueGameElements.SetActive(false);
        }
        else
        {
            _newGameElements.SetActive(false);
            _continueGameElements.SetActive(true);

            _textStage.Text = slotSettings._level.ToString();
            _textCoins.Text = slotSettings._coins.ToString();
            _textGas.Text = slotSettings._gas.ToString();
            _textRetries.Text = slotSettings._retries.ToString();
        }

        // Without loaded level data, the hardcore elements keep their current active state.
        if (levelSettings != null)
        {
            int levelCount = levelSettings._levelSettings.Count;

            // Integer division counts full passes through the level list. With 20 levels, level 25
            // gives 1 and shows hardcore, while level 19 gives 0 and hides it.
            int hardCoreMultiplier = slotSettings._level / levelCount;

            if (hardCoreMultiplier >= 1)
            {
                _hardcoreGameElements.SetActive(true);
            }
            else
            {
                _hardcoreGameElements.SetActive(false);
            }
        }
    }

    public void DeleteSlot()
    {
        EtceteraAndroidManager.alertButtonClickedEvent += OnDeleteSlot;

        EtceteraAndroidManager.alertCancelledEvent += OnDeleteSlotCancelled;

        // "No" is passed as the first button label and "Yes" as the second. OnDeleteSlot compares
        // the clicked label with the literal "Yes".
        EtceteraAndroid.showAlert("Warning", "Are you sure you want to delete this Settings?", "No", "Yes");
    }

    private void OnDeleteSlot(string buttonText)
    {
        // Both handlers unsubscribe whichever way the alert ends, so repeated prompts do not stack
        // handlers.
        EtceteraAndroidManager.alertButtonClickedEvent -= OnDeleteSlot;

        EtceteraAndroidManager.alertCancelledEvent -= OnDeleteSlotCancelled;

        if (buttonText == "Yes")
        {
            LoggerManager.Info("Deleting slot");
            PlayerSettingsManagerBehaviour playerSettingsManager = (PlayerSettingsManagerBehaviour)FindObjectOfType(typeof(PlayerSettingsManagerBehaviour));
            playerSettingsManager.DeleteSlot(_slotId);
            // The slot is re-read after deletion so the display shows its new state.
            SetupSlot();
        }
    }

    private void OnDeleteSlotCancelled()
    {
        EtceteraAndroidManager.alertButtonClickedEvent -= OnDeleteSlot;

        EtceteraAndroidManager.alertCancelledEvent -= OnDeleteSlotCancelled;
    }
}
