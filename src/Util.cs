using UnityEngine;

/// <summary>
/// Random and parsing helpers.
/// </summary>
public static class Util
{
	/// <summary>
	/// The upper bound is exclusive, as in Random.Range(int, int): Rand(0, 2) gives 0 or 1.
	/// </summary>
	public static int Rand(int min, int max)
	{
		return Random.Range(min, max);
	}

	public static float RandFloat(float min, float max)
	{
		return Random.Range(min, max);
	}

	/// <summary>
	/// Parses an enum value from its name.
	/// </summary>
	public static T Parse<T>(string value)
	{
		return (T)System.Enum.Parse(typeof(T), value);
	}
}
