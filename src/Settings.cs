/*
 * Serializable data classes for level definitions. A LevelsSettings holds one OneLevelSetting per
 * level, each with lists of enemy spawns, special spawns and timed tutorials, filled from JSON or
 * from spreadsheet rows.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DinoSpawn
{
	public int _dinoId;

	public float _dinoSpawntime;

	public int _dinoBucket;
}

[Serializable]
public class Tutorial
{
	public float _time;

	public int _id;
}

[Serializable]
public class SpecialSpawn
{
	public int _specialsId;

	public float _specialsSpawntime;

	public int _specialsBucket;
}

[Serializable]
public class OneLevelSetting
{
	public int _level;

	public int _background;

	public string _storytext;

	/// <summary>
	/// These lists can be null on objects built elsewhere; the spreadsheet parser creates them
	/// before use.
	/// </summary>
	public List<DinoSpawn> _dinoSpawns;

	public List<SpecialSpawn> _specialSpawns;

	public List<Tutorial> _tutorials;
}

[Serializable]
public class LevelsSettings
{
	public List<OneLevelSetting> _levelSettings;
}
