/*
 * Turns left-mouse input into either bow fire or spell dragging each frame, and skips all of it
 * while LevelLoader reports a pause. A press whose ray hits a SpellSlotBehaviour that can launch
 * selects that spell, and a press on an object tagged "floor" starts every equipped bow.
 * _selectedType, set on press, decides which of them gets the held-button updates and the release
 * call, and it is reset to NONE on release. Weapons come from LevelLoader in Start or through the
 * set methods.
 */
using UnityEngine;

public class HumanControllerBehaviour : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before Start, which dereferences it without a check.
    /// </summary>
    public LevelLoader _loader = null;
    /// <summary>
    /// Null until a weapon is given; every fire step checks each of the three before use.
    /// </summary>
    private BowBehaviour _bow = null;
    private BowBehaviour _sideWpn1 = null;
    private BowBehaviour _sideWpn2 = null;

    public enum SelectedType
    {
        NONE,
        BOW,
        SPELL
    }

    /// <summary>
    /// Set on press, read while held and on release, and reset to NONE on release.
    /// </summary>
    private SelectedType _selectedType = SelectedType.NONE;
    private SpellSlotBehaviour _selectedSpell = null;

    public void Awake()
    {
    }

    public void Start()
    {
        if (_loader.getMainWeapon() != null)
        {
            _bow = _loader.getMainWeapon().GetComponent<BowBehaviour>();
        }
    }

    public void setMainWeapon(GameObject weapon)
    {
        if (weapon)
        {
            _bow = weapon.GetComponent<BowBehaviour>();
        }
    }

    public void setSideWeapon1(GameObject weapon)
    {
        if (weapon)
        {
            _sideWpn1 = weapon.GetComponent<BowBehaviour>();
        }
    }

    public void setSideWeapon2(GameObject weapon)
    {
        if (weapon)
        {
            _sideWpn2 = weapon.GetComponent<BowBehaviour>();
        }
    }

    /// <summary>
    /// Keeps the ray origin's x and y and takes z from the main bow, so every target lies in the
    /// bow's depth plane; with no main bow it returns the zero vector.
    /// </summary>
    private Vector3 CalculateTargetPosition(Vector3 mousePosition)
    {
        if (_bow) // We need some bow to calculate the Z value
        {
            Ray inputRay = Camera.main.ScreenPointToRay(mousePosition);

            // Follow the mouse to the floor's z coordinate
            Vector3 targetPosition = new Vector3(inputRay.origin.x, inputRay.origin.y, _bow.transform.position.z);

            return targetPosition;
        }

        return new Vector3(0.0f, 0.0f, 0.0f);

    }

    public void Update()
    {
        // Check for pause
        bool isPaused = MonobehaviourSingleton<LevelLoader>.Instance().IsPaused();
        // Returning here skips press, hold and release alike, so the current selection is left as
        // it was.
        if (isPaused)
        {
            return;
        }

		// See if we should shoot!
		if (Input.GetMouseButtonDown(0))
        {
            Vector3 targetPosition = CalculateTargetPosition(Input.mousePosition);

			// See if we clicked a spell
            Ray inputRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            // A press that hits nothing within 10000 units selects nothing, so hold frames do
            // nothing and the release only resets the selection.
            if (Physics.Raycast(inputRay, out hitInfo, 10000.0f))
            {
				GameObject hitObject = hitInfo.collider.gameObject;
                SpellSlotBehaviour spell = hitObject.GetComponent<SpellSlotBehaviour>();
                if (spell != null)
                {
                    if (spell.CanLaunch())
                    {
                        _selectedSpell = spell;
                        _selectedType = SelectedType.SPELL;
                        _selectedSpell.StartDragging(targetPosition);
                    }
                }
				else if (hitObject.tag == "floor")
				{
					_selectedSpell = null;
					_selectedType = SelectedType.BOW;
	                if (_bow)
	                {
	                    // Start shooting the bow
	                    _bow.StartShooting(targetPosition);
	                }
	
	                if (_sideWpn1)
	                {
	                    // Start shooting the bow
	                    _sideWpn1.StartShooting(targetPosition);
	                }

	                if (_sideWpn2)
	                {
	                    // Start shooting the bow
	                    _sideWpn2.StartShooting(targetPosition);
	                }
				}
            }

            // Catch 'Esc' key to return to main menu
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                LoadingIndicatorHelper.ShowIndicator(string.Empty, "Loading...");
                Application.LoadLevel("MainMenuScene");
            }
        }
        else if (Input.GetMouseButton(0))
        {
            Vector3 targetPosition = CalculateTargetPosition(Input.mousePosition);

			// NONE, from a press on anything that is neither a launchable spell nor floor, matches
			// neither branch.
			if (_selectedType == SelectedType.BOW)
			{
                if (_bow)
                {
                    _bow.UpdateShooting(targetPosition);
                }
                if (_sideWpn1)
                {
                    _sideWpn1.UpdateShooting(targetPosition);
                }

                if (_sideWpn2)
                {
                    _sideWpn2.UpdateShooting(targetPosition);
                }
				
			}
			else if (_selectedType == SelectedType.SPELL)
			{
				// _selectedSpell is set together with SPELL, so it is not null here.
				_selectedSpell.UpdateDragging(targetPosition);
			}
        }

        if (Input.GetMouseButtonUp(0))
        {
            Vector3 targetPosition = CalculateTargetPosition(Input.mousePosition);

			if (_selectedType == SelectedType.BOW && _bow)
			{
            	_bow.EndShooting();
			}
			else if (_selectedType == SelectedType.SPELL)
			{
                // The drop point is moved 2 units toward negative z from the pointer target.
                _selectedSpell.EndDragging(targetPosition + new Vector3(0.0f, 0.0f, -2.0f));
			}
			
			_selectedSpell = null;
			_selectedType = SelectedType.NONE;
        }
		
        // Checked every unpaused frame regardless of the mouse, and needs a
        // PlayerSettingsBehaviour on this GameObject.
        if (Input.GetKeyDown(KeyCode.Escape))
		{
			// back button pressed
			GetComponent<PlayerSettingsBehaviour>().OnBackButton();
		}
    }
}
