using UnityEngine;

/// <summary>
/// Puts its renderer, such as a TextMesh's, on sortingLayer at orderInLayer. The values are applied
/// when the component is enabled and again at Start, so values set right after enabling it still
/// take effect.
/// </summary>
public class UISorter : MonoBehaviour
{
	public string sortingLayer = "Default";
	public int orderInLayer = 0;

	void OnEnable()
	{
		Sort();
	}

	void Start()
	{
		Sort();
	}

	private void Sort()
	{
		renderer.sortingLayerName = sortingLayer;
		renderer.sortingOrder = orderInLayer;
	}
}
