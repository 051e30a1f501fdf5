using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Localized label: shows the text for id on the TextMesh of its GameObject. NotifyAll refreshes
/// every live label, for example after a language change, and then raises OnNotifyLanguageChanged.
/// </summary>
public class UII18NLabel : MonoBehaviour
{
	public string id;

	private static List<UII18NLabel> m_labels = new List<UII18NLabel>();

	public static event System.Action OnNotifyLanguageChanged;

	void Awake()
	{
		m_labels.Add(this);
		Refresh();
	}

	void OnDestroy()
	{
		m_labels.Remove(this);
	}

	public static void NotifyAll()
	{
		for (int i = 0; i < m_labels.Count; i++)
		{
			m_labels[i].Refresh();
		}

		if (OnNotifyLanguageChanged != null)
		{
			OnNotifyLanguageChanged();
		}
	}

	/// <summary>
	/// A label without an id keeps its text, because I18NTexts.Get throws on an empty id.
	/// </summary>
	private void Refresh()
	{
		if (!string.IsNullOrEmpty(id))
		{
			GetComponent<TextMesh>().text = I18NTexts.Get(id);
		}
	}
}
