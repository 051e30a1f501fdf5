using UnityEngine;

/// <summary>
/// Random and parsing helpers.
/// </summary>
public static class Util
{
	/// <summary>
	/// The upper bound is inclusive: Rand(0, 2) gives 0, 1 or 2. The callers' branches need it
	/// (Rand(0, 1) picks web or monster, Rand(0, 3) reaches the hurdle block type).
	/// </summary>
	public static int Rand(int min, int max)
	{
		return Random.Range(min, max + 1);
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
