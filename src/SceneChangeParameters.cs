/*
 * A single static dictionary of named objects that the whole program shares.
 */
using System.Collections.Generic;

public static class SceneChangeParameters {
	public static Dictionary<string, object> _parameters = new Dictionary<string, object>();
}
