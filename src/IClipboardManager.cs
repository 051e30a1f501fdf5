using UnityEngine;

/// <summary>
/// A platform clipboard; ClipboardManager_Android is the one implementation.
/// </summary>
public interface IClipboardManager
{
	void Init();
	string GetString();
	void SetString(string name, string content);
}
