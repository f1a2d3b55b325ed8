/*
 * Plays the HUD sprite animation for the player's chosen special item. The animation index is the
 * type's enum value plus the saved selection for that type.
 */
using UnityEngine;

public class HudChosenSpecialBehaviour : MonoBehaviour
{
	/// <summary>
	/// The enum values 0, 2 and 4 act as animation index offsets, e.g. GAS with a selected poison
	/// of 1 plays animation 3.
	/// </summary>
	public enum SpecialType
	{
		GRENADE,
		GAS = 2,
		TAZER = 4
	}

	public SpecialType _specialType;

	private PackedSprite _sprite;

	private void Start()
	{
		_sprite = base.GetComponent<PackedSprite>();
		PlayerSlotSettings playerSlotSettings = UpgradeHelper.GetPlayerSlotSettings();
		switch (_specialType)
		{
		case SpecialType.GRENADE:
			_sprite.PlayAnim((int)(_specialType + playerSlotSettings._selectedGrenade));
			break;
		case SpecialType.GAS:
			_sprite.PlayAnim((int)(_specialType + playerSlotSettings._selectedPoison));
			break;
		case SpecialType.TAZER:
			_sprite.PlayAnim((int)(_specialType + playerSlotSettings._selectedTazer));
			break;
		}
	}
}
