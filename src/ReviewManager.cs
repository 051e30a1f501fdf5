/*
 * Star rating panel that shows stars up to a chosen index and remembers that index. Setting the
 * play type to UI is its only other effect.
 */
using UnityEngine;

public class ReviewManager : MonoBehaviour
{
	private static ReviewManager m_Instance;
	
	public static ReviewManager Instance
	{
		get { return m_Instance; }
	}
	
	public UIButtonForStarButton[] starUIButton;
	public int starCount;
	public TextMesh coinText;
	
	private void Awake ()
	{
		m_Instance = this;
		// Starts at 5 until CountCheck overwrites it with a zero-based index.
		starCount = 5;
	}
	
	public void CountCheck(int id)
	{
		for (int i=0; i < starUIButton.Length; i++)
		{
			// With id 2 and five stars, stars 0 to 2 are shown, 3 and 4 are hidden, and starCount
			// becomes 2.
			if (i <= id)
			{
				starUIButton[i].GetComponent<SpriteRenderer>().enabled = true;
			}
			else
			{
				starUIButton[i].GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		
		starCount = id;
	}
	
	public void UIPopUp()
	{
		GameManager.Instance.currentPlayType = GameManager.PlayType.UI;
	}
}
