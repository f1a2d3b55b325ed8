/*
 * Holds sharing text fields that can be edited in the scene and an FBButtonBehaviour reference.
 * The code here reads none of them.
 */
using UnityEngine;

public class SocialManagerBehaviour : MonoBehaviour
{
    public FBButtonBehaviour _facebookBehaviour;

    public string _header = "Dino Defender";

    public string _description = "Cool Game - Try it too!";

    public string _link  = "http://www.gardadexgames.example";

    public string _linkDescription = "GardaDex";

    public string _imageLink = "bild hier";

    public void Awake()
    {
    }
}
