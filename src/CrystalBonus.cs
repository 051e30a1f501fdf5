/*
 * Shows a bonus panel holding either crystals or gold. Calling getCrystal fades the panel and
 * spawns pooled flying effects, which carry the reward to the UI one piece at a time. A set method
 * must run before getCrystal, since the coroutine reads the mode and counts those methods store.
 */
using UnityEngine;
using System.Collections;

public class CrystalBonus : ObjectBase
{

	public GameObject crystalObject;
	public GameObject goldObject;
	public TextMesh goldText;
	public TextMesh crystalText;
	SpriteFade m_cachedSpriteFade;
	private int m_crystalCount;
	private int m_goldCount;
	private bool m_isCrystalBonus;


	void Awake()
	{
		m_cachedSpriteFade = GetComponent<SpriteFade>();
	}

	void OnEnable()
	{
		// A pooled panel becomes visible again on every enable, even after an earlier fade.
		m_cachedSpriteFade.resetColor();
	}

	/// <summary>
	/// Each setter clears the other mode's count, so only one of the coroutine loops spawns
	/// anything.
	/// </summary>
	public void setBonusCrystal(int value)
	{
		m_isCrystalBonus = true;
		crystalObject.SetActive(true);
		goldObject.SetActive(false);
		m_crystalCount = value;
		m_goldCount = 0;
		crystalText.text = value.ToString();
		cachedGameObject.SetActive(true);
	}

	public void setBonusGold(int value)
	{
		m_isCrystalBonus = false;
		crystalObject.SetActive(false);
		goldObject.SetActive(true);
		m_crystalCount = 0;
		m_goldCount = value;
		// The gold amount is displayed through GameManager.ChangeCoin rather than as a raw number.
		goldText.text = GameManager.ChangeCoin(value);
		cachedGameObject.SetActive(true);
	}

	public void getCrystal()
	{
		// The coroutine is started by name, so the string must match the method name spawnUpdate.
		StartCoroutine("spawnUpdate");

	}

	/// <summary>
	/// Crystal bonus: one effect per crystal, 0.15 s apart. Gold bonus: always 10 effects, each
	/// carrying goldCount/10 by integer division and the last also the remainder, so 25 gold pays 2
	/// per effect and 7 on the last.
	/// </summary>
	IEnumerator spawnUpdate()
	{
		m_cachedSpriteFade.playFade(false);
		yield return new WaitForSeconds(0.1f);
		// In gold mode m_crystalCount is 0 and this loop is skipped; in crystal mode the gold loop
		// runs ten empty passes with no wait.
		for (int i = 0; i < m_crystalCount; i++)
		{
			if (m_isCrystalBonus == true)
            {
				ObjectPool.Spawn("@CrystalEffect", new Vector2(-0.0279f, -0.0536f), cachedTransform).GetComponent<CrystalEffect>().setCrystalEffect();
				yield return new WaitForSeconds(0.15f);
			}
		}
		for (int i = 0; i < 10; i++)
		{
			if (m_isCrystalBonus == false)
            {
				ObjectPool.Spawn("@GoldEffect", new Vector2(-0.0279f, -0.0536f), cachedTransform).GetComponent<GoldEffect>().setGoldEffect(m_goldCount / 10 + (i == 9 ? m_goldCount % 10 : 0), 5);
				yield return new WaitForSeconds(0.05f);
			}
		}
	}
}
