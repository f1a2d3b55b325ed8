/*
 * Holds a list of textures in an inspector field; its Start and Update hooks are empty.
 */
using UnityEngine;

public class PreloadTexturesBehaviour : MonoBehaviour
{
	public Texture[] _toLoadTextures;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
