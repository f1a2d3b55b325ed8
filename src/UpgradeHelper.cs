/*
 * Resolves the active player slot for the upgrade screens. The slot index comes from the
 * "playerSlot" scene-change parameter and defaults to 0. The PlayerSettingsManagerBehaviour found
 * in the scene then returns or saves that slot.
 */
using UnityEngine;

public static class UpgradeHelper {
    public static PlayerSlotSettings GetPlayerSlotSettings() {
        int playerSlot = 0;

        // The parameter is stored as a string, so "2" gives slot 2; int.Parse throws if the text
        // is not an integer.
        if (SceneChangeParameters._parameters.ContainsKey("playerSlot")) {
            playerSlot = int.Parse((string) SceneChangeParameters._parameters["playerSlot"]);
        }

        PlayerSettingsManagerBehaviour playerSettingsManagerBehaviour =
            (PlayerSettingsManagerBehaviour) GameObject.FindObjectOfType(typeof(PlayerSettingsManagerBehaviour));

        if (playerSettingsManagerBehaviour == null) {
            LoggerManager.Error("Need PlayerSettingsManagerBehaviour in Scene!");
        }

        return playerSettingsManagerBehaviour.GetSlot(playerSlot);
    }

    public static void SaveSlot() {
        int playerSlot = 0;

        // Resolves the slot the same way as GetPlayerSlotSettings, so the save targets the slot
        // that was edited.
        if (SceneChangeParameters._parameters.ContainsKey("playerSlot")) {
            playerSlot = int.Parse((string) SceneChangeParameters._parameters["playerSlot"]);
        }

        PlayerSettingsManagerBehaviour playerSettingsManagerBehaviour =
            (PlayerSettingsManagerBehaviour) GameObject.FindObjectOfType(typeof(PlayerSettingsManagerBehaviour));

        // Only logs an error when the manager is absent from the scene.
        if (playerSettingsManagerBehaviour == null) {
            LoggerManager.Error("Need PlayerSettingsManagerBehaviour in Scene!");
        }

        playerSettingsManagerBehaviour.SaveSlot(playerSlot);
    }
}
