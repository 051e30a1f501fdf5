using UnityEngine;

/// <summary>
/// The stage map panel. IngameUIManager plays its open and close clips.
/// </summary>
public class UIStageMenu : MonoBehaviour
{
}
