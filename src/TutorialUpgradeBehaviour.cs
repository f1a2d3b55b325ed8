/*
 * A tutorial popup for menu scenes. The spawners read its level, delay and scene. Start replaces
 * the child text with Language.Get's result, and the close button destroys the popup without
 * changing the pause state.
 */
using UnityEngine;

public class TutorialUpgradeBehaviour : MonoBehaviour
{
    public int _lvlToShow;
    public float _timeout;
    public string _scene = "upgrade";
    protected SpriteText _tutText;

    // Use this for initialization
    void Start()
    {
        _tutText = GetComponentInChildren<SpriteText>();
        _tutText.Text = Language.Get(_tutText.Text);
    }

    public void OnCloseSelfButton()
    {
        Debug.Log("destroy self immediate");
        Destroy(gameObject);
    }
}
