/*
 * Holds a scene-wide instance reference set in Awake, plus a static helper that swaps a TextMesh's
 * font to match its FontData type and copies that font's texture into the label's material.
 */
using UnityEngine;

public class LanguageSetter : MonoBehaviour
{
	/// <summary>
	/// 싱글톤 인스턴스(외부참조)
	/// </summary>
	private static LanguageSetter m_Instance;
	public static LanguageSetter Instance
	{
		get
		{
			return m_Instance;
		}
	}

	void Awake()
	{
		// Each Awake overwrites the reference, so the last LanguageSetter to wake is the one
		// returned.
		m_Instance = this;
	}

	/// <summary>
	/// 라벨을 폰트타입에 맞게 변경해 줍니다.
	/// </summary>
	/// <returns>The label.</returns>
	public static TextMesh SetFont(TextMesh label, bool isTitle = false)
	{
		Material material = label.renderer.material;
		label.font = FontHelper.Get(label.GetComponent<FontData>().currentFontType);
		material.mainTexture = label.font.material.mainTexture;
		label.renderer.material = material;
		return label;
	}

	public TextMesh tipTitleText;
	public TextMesh[] tipTexts;
	public Font nanumGodic;
	public Font rondaSeven;

}
