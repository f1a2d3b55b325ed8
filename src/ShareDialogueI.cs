/*
 * Base for components that fill a ShareViaShareDialogue's fields before it shares.
 */
using UnityEngine;

public abstract class ShareDialogueI : MonoBehaviour
{
	public abstract void GetFields(ShareViaShareDialogue shareDia);
}
