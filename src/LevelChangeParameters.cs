/*
 * A serializable pair of a key and a text value, both given to the constructor.
 */
using System;

[Serializable]
public class LevelChangeParameters {
	public string _key;
	public string _value;

	public LevelChangeParameters(string key, string value) {
		_key = key;
		_value = value;
	}
}
