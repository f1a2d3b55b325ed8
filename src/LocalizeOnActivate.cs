/*
 * Translates its SpriteText once in Awake, using the current text as the key.
 */
using UnityEngine;

public class LocalizeOnActivate : MonoBehaviour
{
    public void Awake()
    {
        SpriteText text = GetComponent<SpriteText>();

        text.Text = Language.Get(text.Text);
    }
}
