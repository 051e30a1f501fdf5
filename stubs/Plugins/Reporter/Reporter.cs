// Stand-in for the Reporter in-game log viewer: a component that draws nothing.
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public void OnGUIDraw() { }
}
