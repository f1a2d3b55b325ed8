/*
 * Runs menu navigation. The back key either closes an open slot panel or asks, through a native
 * alert, whether to quit. StartScene stores the scene parameters in a static table, tells every
 * end-of-scene behaviour to finish, waits, shows a loading indicator and then loads the scene. A
 * flag makes only the first StartScene call in this scene take effect.
 */
using System.Collections.Generic;

using UnityEngine;
using System.Collections;

public class MenuManagerBehaviour : MonoBehaviour
{
	/// <summary>
	/// Set by the first StartScene call and never cleared in this class, so later calls are ignored
	/// until a new scene loads.
	/// </summary>
	bool _loadingLevel;

    public float _waitTimeBeforeLevelLoad = 2.0f;

    string _sceneName = string.Empty;

    public bool _useOnBackEvents = true;

	// Use this for initialization
	void Start()
	{
        Screen.sleepTimeout = 0;
        Application.targetFrameRate = 25;

		_loadingLevel = false;
		Screen.fullScreen = true;
	}

	// Update is called once per frame
	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			OnBack();
		}
	}

	public void OnBack()
	{
		if (_useOnBackEvents)
		{
            FadeSlotsBehaviour slots = (FindObjectOfType(typeof (FadeSlotsBehaviour))) as FadeSlotsBehaviour;

            // An open slot panel takes priority over the exit prompt, so back first fades the
            // panel out.
            if (slots != null && slots.gameObject.activeInHierarchy)
            {
                slots.FadeOut();
            }
            else
            {
                // Both handlers are added before the alert appears, and each handler removes both,
                // so a later prompt never stacks duplicate subscriptions.
                EtceteraAndroidManager.alertCancelledEvent += OnOnBackCancelled;
                EtceteraAndroidManager.alertButtonClickedEvent += OnOnBackDone;

                EtceteraAndroid.showAlert(Language.Get("Exit Game"), Language.Get("Do you really want to exit the game?"), Language.Get("Yes"), Language.Get("No"));
            }
        }
    }

     void OnOnBackCancelled()
     {
         EtceteraAndroidManager.alertCancelledEvent -= OnOnBackCancelled;
         EtceteraAndroidManager.alertButtonClickedEvent -= OnOnBackDone;
     }

     void OnOnBackDone(string param)
     {
         EtceteraAndroidManager.alertCancelledEvent -= OnOnBackCancelled;
         EtceteraAndroidManager.alertButtonClickedEvent -= OnOnBackDone;

         // The alert's buttons were given localized labels, so the reply is compared with the
         // localized "Yes".
         if (param == Language.Get("Yes"))
         {
             Application.Quit();
         }
     }

	public void StartScene(string sceneName, List<LevelChangeParameters> parameters)
	{
		if (!_loadingLevel) 
		{
			_loadingLevel = true;

			_sceneName = sceneName;
			
			foreach (var parameter in parameters)
			{
				// Entries are written into a shared static dictionary. A repeated key keeps its
				// last value.
				SceneChangeParameters._parameters[parameter._key] = parameter._value;
			}

			// The coroutine is started by name, so renaming DoLevelStart breaks this call without
			// a compile error.
			this.StartCoroutine("DoLevelStart");
		}
	}

    public IEnumerator DoLevelStart()
    {
        foreach (DoSomethingOnEndSceneBehaviour beh in FindObjectsOfType(typeof(DoSomethingOnEndSceneBehaviour)))
        {
            beh.OnSceneEnd();
        }

        // The wait gives the OnSceneEnd reactions time to play before the scene is replaced.
        yield return new WaitForSeconds(_waitTimeBeforeLevelLoad);

        LoadingIndicatorHelper.ShowIndicator(string.Empty, "Loading...");
		
        {
            Application.LoadLevel(_sceneName);
        }
    }
}
