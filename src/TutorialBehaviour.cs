/*
 * Shows one in-game tutorial popup. Start replaces the child text with Language.Get's result for
 * it and pauses the level; the close button unpauses the level and destroys the popup.
 */
using UnityEngine;

public class TutorialBehaviour : MonoBehaviour
{
    protected SpriteText _tutText;

    // Use this for initialization
    void Start()
    {
        _tutText = GetComponentInChildren<SpriteText>();
        _tutText.Text = Language.Get(_tutText.Text);

        //Pause the game
        MonobehaviourSingleton<LevelLoader>.Instance().pauseGame(true);
    }

    public void OnCloseSelfButton()
    {
        MonobehaviourSingleton<LevelLoader>.Instance().pauseGame(false);
        Debug.Log("destroy self immediate");
        Destroy(gameObject);
    }
}
