/*
 * Pools coin objects and spawns them with a face value and a sprite chosen by digit count. Awake
 * fills the pool with 500 coins placed far off screen. GetCoin returns the first Inactive coin and
 * adds a new one when none is left. Picking a sprite for a multi-digit value also spawns one
 * smaller coin, so a single spawn can produce a chain of coins.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinManager : ObjectBase
{
	/// <summary>
	/// The instance.
	/// </summary>
	private static CoinManager m_instance;

	/// <summary>
	/// The coin game object.
	/// </summary>
	public GameObject coinGameObject;

	/// <summary>
	/// The coin spawn curve.
	/// </summary>
	public AnimationCurve coinSpawnCurve;
	
	/// <summary>
	/// The sprite coin.
	/// </summary>
	public Sprite[] spriteCoin;
	
	/// <summary>
	/// The coin objects.
	/// </summary>
	public List<CoinObject> coinObjects = new List<CoinObject>();

	public static CoinManager Instance
	{
		get
		{
			return m_instance;
		}
	}

	/// <summary>
	/// Instance stays null until this Awake runs.
	/// </summary>
	void Awake()
	{
		m_instance = this;

		for (int i = 1; i <= 500; i++)
		{
			GameObject coinObject = Instantiate(coinGameObject, new Vector3(9999f, 9999f, 9999f), Quaternion.identity) as GameObject;
			coinObject.name = "coin" + i;
			coinObject.transform.parent = cachedTransform;
			coinObjects.Add( coinObject.GetComponent<CoinObject>() );
		}
	}

	/// <summary>
	/// Gives no 30% bonus. The smaller coins spawned by GetCoinColor still go through SetCoin as
	/// regular coins.
	/// </summary>
	public void SetBonusCoin(int count, int faceValue, Vector3 pos , bool stageBonusCoin)
	{
		for (int i = 0; i < count; i++)
		{
			CoinObject coin = GetCoin();				
			coin.SetState(ObjectState.Active);
			coin.DefaultSetting();
			coin.cachedTransform.localPosition = new Vector3(pos.x, pos.y, 0);
			coin.faceValue = faceValue;
			coin.isBonusCoin = stageBonusCoin;
			coin.coinImage.cachedSpriteRenderer.sprite = this.GetCoinColor(new Vector3(pos.x, pos.y, 0), faceValue);			
			coin.GetCoin();
		}
	}

	public void SetCoin(int count, int faceValue, Vector3 pos)
	{		
		// With unlockedStages[6] set, the value rises by 30%, truncated, so 45 becomes 58. The
		// smaller coins from GetCoinColor come through here too and get the bonus again.
		if (GameManager.unlockedStages[6])
			faceValue +=(int)(faceValue * 0.3f);

		for (int i = 0; i < count; i++)
		{
			CoinObject coin = GetCoin();
			// Must be set Active before GetCoinColor runs, or its nested GetCoin could return this
			// same coin.
			coin.SetState(ObjectState.Active);

			coin.cachedTransform.localPosition = pos;
			coin.faceValue = faceValue;
			coin.coinImage.cachedSpriteRenderer.sprite = this.GetCoinColor(pos, faceValue);

			coin.DefaultSetting();
		}
	}

	/// <summary>
	/// faceValue must be at least 1 for Log10 to give a digit count. Example: 250 has 3 digits,
	/// uses spriteCoin[2] and spawns a 25 coin, which in turn spawns a 2 coin. Five or more digits
	/// all use spriteCoin[4], so the array needs five entries.
	/// </summary>
	private Sprite GetCoinColor(Vector3 pos, int faceValue)
	{
		int digits = Mathf.FloorToInt(Mathf.Log10(faceValue) + 1);

		if (digits != 1)
		{
			this.SetCoin(1, faceValue / 10, pos);
		}

		Sprite returnSprite = null;
		
		if (digits - 1 > 4)
			returnSprite = spriteCoin[4];
		else
			returnSprite = spriteCoin[digits - 1];

		return returnSprite;
	}

	public CoinObject GetCoin()
	{
		CoinObject coinObject = null;
		for (int i = 0; i < this.coinObjects.Count; i++)
		{
			if (coinObjects[i].currentState == ObjectState.Inactive)
			{
				coinObject = coinObjects[i];
				break;
			}
		}

		if (coinObject == null)
		{
			GameObject newCoin = Instantiate (coinGameObject, new Vector3(9999f, 9999f, 9999f), Quaternion.identity) as GameObject;
			newCoin.name = "new coin";			
			newCoin.transform.parent = cachedTransform;			
			CoinObject newCoinObject = newCoin.GetComponent<CoinObject>();
			this.coinObjects.Add (newCoinObject);
			coinObject = newCoinObject;			
		}
		return coinObject;
	}
	
	/// <summary>
	/// Hides the sprite of every pooled coin without changing its state.
	/// </summary>
	public void HideCoins()
	{
		for (int i = 0; i < coinObjects.Count; i++)
			coinObjects [i].coinImage.cachedSpriteRenderer.enabled = false;
	}
	
	public void ShowCoins()
	{
		for (int i = 0; i < coinObjects.Count; i++)
			coinObjects [i].coinImage.cachedSpriteRenderer.enabled = true;
	}

	/// <summary>
	/// Only coins in Wait go back to Inactive; Active coins are left as they are.
	/// </summary>
	public void Clear()
	{
		for (int i = 0; i < this.coinObjects.Count; i++)
		{
			if (coinObjects[i].currentState == ObjectState.Wait)
			{				
				coinObjects[i].SetState(ObjectState.Inactive);
			}
		}
	}
}
