/*
 * Shows or hides one inspector-assigned overlay object, logging each call.
 */
using UnityEngine;

public class MainMenuSettingsBehaviour : MonoBehaviour
{
  /// <summary>
  /// Must be assigned before either method runs.
  /// </summary>
  public GameObject _settingsOverlay;

  public void ShowSettings()
  {
    Debug.Log("ShowSettings");
    _settingsOverlay.SetActive(true);
  }

  public void HideSettings()
  {
    Debug.Log("HideSettings");
    _settingsOverlay.SetActive(false);
  }
}
