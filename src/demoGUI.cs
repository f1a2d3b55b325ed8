/*
 * Draws two columns of immediate-mode buttons, one per explosion prefab, and spawns the chosen
 * prefab at (0, 2, 0) with no rotation when its button is clicked.
 */
using UnityEngine;

public class demoGUI : MonoBehaviour {
	public GameObject[] explosions;
	
	void OnGUI()
	{
		for(int i= 0; i < explosions.Length/2 ;i++)//left side check for existance
		{
			GUI.color = new Color(1.0F, 0.75F, 0.50F);
			
			// Instantiate explosion
			if (GUI.Button(new Rect(10, 10 + i * 30, 100, 20), explosions[i].name)) 
				Instantiate(explosions[i], new Vector3(0,2,0), Quaternion.identity);
			
		}
		
		//right side
		int r = 0;//initialize a new counter
		// Starts where the left loop stopped. With 5 prefabs, the left column gets indices 0 and 1
		// and the right column gets 2 to 4, so an odd count puts the extra prefab on the right.
		for(int j = explosions.Length/2 ; j < explosions.Length ; j++) //loop through the second half of the array
		{
			GUI.color = new Color(1.0F, 0.75F, 0.50F);

			if (GUI.Button(new Rect(Screen.width - 120, 10 + r * 30, 100, 20), explosions[j].name))
				Instantiate(explosions[j], new Vector3(0,2,0), Quaternion.identity);		
			r++;//increase the iteration
		}
	}
}
