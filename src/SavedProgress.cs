/*
 * Saves and restores ten integer menu selections in PlayerPrefs. Each key is a field name plus the
 * current _saveIndex, e.g. "_selectedCar1" for slot 1. Changing _saveIndex moves every read and
 * write to another set of keys, so it has to be set before either method is called. saveSelects
 * flushes to storage after writing, and readSelects returns 0 for any key never saved.
 */
using UnityEngine;

public static class SavedProgress
{
	/// <summary>
	/// Shared static slot number appended to every key.
	/// </summary>
	public static int _saveIndex = 1;

	/// <summary>
	/// Arguments map by position onto keys, and since all of them are ints, swapping two arguments
	/// stores the values under the wrong names without any error.
	/// </summary>
	public static void saveSelects(int selectedLevel, int selectedCar, int selectedWeapon0, int selectedWeapon1, int selectedWeapon2, int selectedWeaponFireRate, int selectedWeaponFirePower, int selectedWeaponFireRepulsion, int selectedSpecialQuantity, int selectedSpecialPower)
	{
		PlayerPrefs.SetInt("_selectedLevel" + SavedProgress._saveIndex, selectedLevel);
		PlayerPrefs.SetInt("_selectedCar" + SavedProgress._saveIndex, selectedCar);
		PlayerPrefs.SetInt("_selectedWeapon0" + SavedProgress._saveIndex, selectedWeapon0);
		PlayerPrefs.SetInt("_selectedWeapon1" + SavedProgress._saveIndex, selectedWeapon1);
		PlayerPrefs.SetInt("_selectedWeapon2" + SavedProgress._saveIndex, selectedWeapon2);
		PlayerPrefs.SetInt("_selectedWeaponFireRate" + SavedProgress._saveIndex, selectedWeaponFireRate);
		PlayerPrefs.SetInt("_selectedWeaponFirePower" + SavedProgress._saveIndex, selectedWeaponFirePower);
		PlayerPrefs.SetInt("_selectedWeaponFireRepulsion" + SavedProgress._saveIndex, selectedWeaponFireRepulsion);
		PlayerPrefs.SetInt("_selectedSpecialQuantity" + SavedProgress._saveIndex, selectedSpecialQuantity);
		PlayerPrefs.SetInt("_selectedSpecialPower" + SavedProgress._saveIndex, selectedSpecialPower);
		// PlayerPrefs.Save writes the values to storage immediately rather than waiting for the
		// application to quit.
		PlayerPrefs.Save();
	}

	public static void readSelects(out int selectedLevel, out int selectedCar, out int selectedWeapon0, out int selectedWeapon1, out int selectedWeapon2, out int selectedWeaponFireRate, out int selectedWeaponFirePower, out int selectedWeaponFireRepulsion, out int selectedSpecialQuantity, out int selectedSpecialPower)
	{
		// Each value checks HasKey first, so a missing entry yields 0; a stored 0 and a missing
		// key therefore read the same.
		selectedLevel = ((!PlayerPrefs.HasKey("_selectedLevel" + SavedProgress._saveIndex)) ? 0 : PlayerPrefs.GetInt("_selectedLevel" + SavedProgress._saveIndex));
		selectedCar = ((!PlayerPrefs.HasKey("_selectedCar" + SavedProgress._saveIndex)) ? 0 : PlayerPrefs.GetInt("_selectedCar" + SavedProgress._saveIndex));
		selectedWeapon0 = ((!PlayerPrefs.HasKey("_selectedWeapon0" + SavedProgress._saveIndex)) ? 0 : PlayerPrefs.GetInt("_selectedWeapon0" + SavedProgress._saveIndex));
		selectedWeapon1 = ((!PlayerPrefs.HasKey("_selectedWeapon1" + SavedProgress._saveIndex)) ? 0 : PlayerPrefs.GetInt("_selectedWeapon1" + SavedProgress._saveIndex));
		selectedWeapon2 = ((!PlayerPrefs.HasKey("_selectedWeapon2" + SavedProgress._saveIndex)) ? 0 : PlayerPrefs.GetInt("_selectedWeapon2" + SavedProgress._saveIndex));
		selectedWeaponFireRate = ((!PlayerPrefs.HasKey("_selectedWeaponFireRate" + SavedProgress._saveIndex)) ? 0 : PlayerPrefs.GetInt("_selectedWeaponFireRate" + SavedProgress._saveIndex));
		selectedWeaponFirePower = ((!PlayerPrefs.HasKey("_selectedWeaponFirePower" + SavedProgress._saveIndex)) ? 0 : PlayerPrefs.GetInt("_selectedWeaponFirePower" + SavedProgress._saveIndex));
		selectedWeaponFireRepulsion = ((!PlayerPrefs.HasKey("_selectedWeaponFireRepulsion" + SavedProgress._saveIndex)) ? 0 : PlayerPrefs.GetInt("_selectedWeaponFireRepulsion" + SavedProgress._saveIndex));
		selectedSpecialQuantity = ((!PlayerPrefs.HasKey("_selectedSpecialQuantity" + SavedProgress._saveIndex)) ? 0 : PlayerPrefs.GetInt("_selectedSpecialQuantity" + SavedProgress._saveIndex));
		selectedSpecialPower = ((!PlayerPrefs.HasKey("_selectedSpecialPower" + SavedProgress._saveIndex)) ? 0 : PlayerPrefs.GetInt("_selectedSpecialPower" + SavedProgress._saveIndex));
	}
}
