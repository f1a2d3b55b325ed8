/*
 * Stores inspector-set action names for getting and using rewards, plus a reward server address.
 * Start is empty, so the component only holds these values.
 */
using UnityEngine;

public class TapJoyManagerBehaviour : MonoBehaviour {

	public string[] _getActionForType;
	public string _serverUrl = "http://rewards-server.example/app/defenderTapjoyCrud.php";
	
	public string[] _useActionForType;
	
	// Use this for initialization
	void Start () {}
	
}
