/*
 * Scrolls the renderer's texture offset horizontally by 0.1 units per second.
 */
using UnityEngine;

public class MapSeaWater : MonoBehaviour
{

  Renderer seaRederer;
  float seaOffsetX = 0f;

  void Start()
  {
    seaRederer = GetComponent<Renderer>();
  }

  void Update()
  {
    if (seaRederer != null)
    {
      seaOffsetX += Time.deltaTime;
      seaRederer.material.mainTextureOffset = new Vector2(seaOffsetX * 0.1f, 0f);
    }
  }

}
