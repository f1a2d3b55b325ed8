/*
 * Loads the saved selections into fields on start and writes the same values back before loading
 * the test scene. Escape quits the app, and a left click is logged.
 */
using UnityEngine;

public class SelectBehaviour : MonoBehaviour
{
    int _selectedLevel;
    int _selectedCar;
    
	int _selectedWeapon0;
	int _selectedWeapon1;
	int _selectedWeapon2;
	int _selectedWeaponFireRate;
	int _selectedWeaponFirePower;
	int _selectedWeaponFireRepulsion;
	int _selectedSpecialQuantity;
	int _selectedSpecialPower;

	// Use this for initialization
	void Start ()
	{
		// The fields are read only here and are never changed in this class, so OnStart saves them
		// back as they were read.
		SavedProgress.readSelects(out _selectedLevel, out _selectedCar, 
			out _selectedWeapon0, out _selectedWeapon1, out _selectedWeapon2,
			out _selectedWeaponFireRate, out _selectedWeaponFirePower, out _selectedWeaponFireRepulsion,
			out _selectedSpecialQuantity, out _selectedSpecialPower);
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}

		if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            LoggerManager.Info("mouse Clicked");
        }
	}

    public void OnStart()
	{
		// Saving happens before the scene load, so the next scene can read the selections.
		SavedProgress.saveSelects(_selectedLevel, _selectedCar,
			_selectedWeapon0, _selectedWeapon1, _selectedWeapon2,
			_selectedWeaponFireRate, _selectedWeaponFirePower, _selectedWeaponFireRepulsion,
			_selectedSpecialQuantity, _selectedSpecialPower);

        LoadingIndicatorHelper.ShowIndicator(string.Empty, "Loading...");

        Application.LoadLevel("testscene");
	}
}
