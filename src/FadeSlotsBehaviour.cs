/*
 * Shows or hides a slot-selection panel along with its linked objects. It starts hidden right
 * after the base Awake. On each show it re-reads every save slot and starts the optional
 * tutorials. Hiding deactivates the same objects but does not reset the slots or the tutorials.
 */
using UnityEngine;

public class FadeSlotsBehaviour : FadeAllMenuBehaviours
{
    public SlotActivationBehaviour[] _slots;

    public GameObject[] _elementsToActivate;

    public GameObject[] _elementsToActivateRecursively;

    public TutorialsMainMenuBehaviour _tutorialsToShow;

    public override void Awake()
    {
        base.Awake();

        // The base Awake runs first, so the panel always starts hidden whatever its state in the
        // scene.
        this.gameObject.SetActive(false);
    }

    public override void Update()
    {
        base.Update();
    }

    protected override void SetActive(bool active)
    {
        this.gameObject.SetActive(active);

        foreach (var element in _elementsToActivate)
        {
            element.SetActive(active);
        }

        foreach (var element in _elementsToActivateRecursively)
        {
            element.SetActive(active);
        }

        if (active)
        {
            // Each slot is activated before SetupSlot runs, so the child elements that SetupSlot
            // switches on or off belong to an active slot.
            foreach (var slot in _slots)
            {
                slot.gameObject.SetActive(true);
                slot.SetupSlot();
            }
        }
        else
        {
            foreach (var slot in _slots)
            {
                slot.gameObject.SetActive(false);
            }
        }

        // Tutorials start only on show. Hiding leaves them as they are.
        if (_tutorialsToShow != null && active)
        {
            _tutorialsToShow.InitTutorials();
        }
    }
}
