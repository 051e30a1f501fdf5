using UnityEngine;

/// <summary>
/// One stage's bonus to the saving-coin box; its stage is its index in IngameUIManager.stageBonus
/// plus 1. While isBonus is set, the box fills by stage × (1 + stageBonusTime) coins a second, never
/// past saveCoinLimit. For example, stage 2 with a bonus time of 4 adds 10 coins a second.
/// </summary>
public class UIStageBonus : MonoBehaviour
{
	public bool isBonus;
	public TextMesh rateText;

	/// <summary>
	/// The fraction of a coin not yet added to the box.
	/// </summary>
	private float m_coins;

	private int stage
	{
		get { return System.Array.IndexOf(IngameUIManager.Instance.stageBonus, this) + 1; }
	}

	public float rate
	{
		get { return stage * (1f + (float)GameManager.stageBonusTime[stage - 1]); }
	}

	/// <summary>
	/// The bonus runs once the stage has a floor built.
	/// </summary>
	public void Set()
	{
		isBonus = GameManager.stageFloors[stage - 1] > 0;
		rateText.text = "+" + (isBonus ? rate : 0f) + "/s";
	}

	void Update()
	{
		if (!isBonus)
		{
			return;
		}

		m_coins += rate * Time.deltaTime;
		int coins = (int)m_coins;
		m_coins -= coins;
		GameManager.savingCoin = (int)System.Math.Min(GameManager.savingCoin + coins, GameManager.saveCoinLimit);
	}

	/// <summary>
	/// Schedules the "saving box full" notification for when the running bonuses fill the box. With
	/// no bonus running the box never fills, so nothing is scheduled.
	/// </summary>
	public static void registNotification()
	{
		float totalRate = 0f;
		UIStageBonus[] bonuses = IngameUIManager.Instance.stageBonus;
		for (int i = 0; i < bonuses.Length; i++)
		{
			if (bonuses[i].isBonus)
			{
				totalRate += bonuses[i].rate;
			}
		}

		if (totalRate > 0f)
		{
			int seconds = (int)((GameManager.saveCoinLimit - GameManager.savingCoin) / totalRate);
			NotificationManager.SetNotification("SavingBoxFull", I18NTexts.Get("SAVING_BOX_FULL_TITLE"), I18NTexts.Get("SAVING_BOX_FULL_MESSAGE"), seconds);
		}
	}
}
