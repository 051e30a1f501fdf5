/*
 * Plays the block-break particles and damage numbers. SetEffect tints the chosen effect pool's
 * particle materials for the current stage. It then plays the first idle effect of that pool at
 * the hit point and shows the damage as a reused text. Stages 1 and 4 apply blockTexture; stages 2
 * and 3 use a plain tint with no texture. Any other stage keeps whatever tint and texture were set
 * last. SetDust plays a single dust effect at a fixed spot.
 */
using UnityEngine;

public class EffectManager : ObjectBase
{
	public enum EffectType
	{
		soil,
		wood,
		mineral
	}

	private static EffectManager m_instance;
	public static EffectManager Instance { get { return m_instance; } }

	public EffectObject[] soilEffect;
	public EffectObject[] woodEffect;
	public EffectObject[] mineralEffect;
	public EffectObject dust;
	public Texture blockTexture;
	public TextMesh[] damage;

	public Transform damageTexts;
	/// <summary>
	/// Index of the next damage text to show; it stays below damage.Length except when set from
	/// outside.
	/// </summary>
	public int currentTextCount;

	private float m_textTime;

	void Awake()
	{
		m_instance = this;
	}

	public void SetEffect(EffectType type, Vector3 pos, float power)
	{
		EffectObject[] effects = null;

		switch (type)
		{
			case EffectType.soil:
				// Retints every effect in the pool on each call, including effects still playing.
				switch (GameManager.stage)
				{
					case 1:
						foreach (var e in soilEffect)
						{
							e.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", new Color32(109, 95, 95, 255));
							e.GetComponent<ParticleSystemRenderer>().material.mainTexture = blockTexture;
						}
						break;
					case 2:
						foreach (var e in soilEffect)
						{
							e.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", new Color32(69, 59, 30, 255));
							e.GetComponent<ParticleSystemRenderer>().material.mainTexture = null;
						}
						break;
					case 3:
						foreach (var e in soilEffect)
						{
							e.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", new Color32(78, 186, 244, 255));
							e.GetComponent<ParticleSystemRenderer>().material.mainTexture = null;
						}
						break;
                    case 4:
                        foreach (var e in soilEffect)
                        {
                            e.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", new Color32(109, 95, 95, 255));
                            e.GetComponent<ParticleSystemRenderer>().material.mainTexture = blockTexture;
                        }
                        break;
                    default:
						break;
				}
				effects = soilEffect;
				break;
			case EffectType.wood:
				switch (GameManager.stage)
				{
					case 1:
						foreach (var e in woodEffect)
						{
							e.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", new Color32(109, 95, 95, 255));
							e.GetComponent<ParticleSystemRenderer>().material.mainTexture = blockTexture;
						}
						break;
					case 2:
						foreach (var e in woodEffect)
						{
							e.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", new Color32(64, 35, 28, 255));
							e.GetComponent<ParticleSystemRenderer>().material.mainTexture = null;
						}
						break;
					case 3:
						foreach (var e in woodEffect)
						{
							e.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", new Color32(0, 133, 169, 255));
							e.GetComponent<ParticleSystemRenderer>().material.mainTexture = null;
						}
						break;
                    case 4:
                        foreach (var e in woodEffect)
                        {
                            e.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", new Color32(119, 95, 95, 255));
                            e.GetComponent<ParticleSystemRenderer>().material.mainTexture = blockTexture;
                        }
                        break;
                    default:
						break;
				}
				effects = woodEffect;
				break;
			case EffectType.mineral:
				switch (GameManager.stage)
				{
					case 1:
						foreach (var e in mineralEffect)
						{
							e.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", new Color32(109, 95, 95, 255));
							e.GetComponent<ParticleSystemRenderer>().material.mainTexture = blockTexture;
						}
						break;
					case 2:
						foreach (var e in mineralEffect)
						{
							e.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", new Color32(182, 71, 26, 255));
							e.GetComponent<ParticleSystemRenderer>().material.mainTexture = null;
						}
						break;
					case 3:
						foreach (var e in mineralEffect)
						{
							e.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", new Color32(27, 113, 204, 255));
							e.GetComponent<ParticleSystemRenderer>().material.mainTexture = null;
						}
						break;
                    case 4:
                        foreach (var e in mineralEffect)
                        {
                            e.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", new Color32(129, 95, 95, 255));
                            e.GetComponent<ParticleSystemRenderer>().material.mainTexture = blockTexture;
                        }
                        break;
                    default:
						break;
				}
				effects = mineralEffect;
				break;
		}

		// When every effect in the pool is Active, no particles play for this hit.
		for (int i = 0; i < effects.Length; ++i)
		{
			EffectObject effect = effects[i];
			if (effect.currentState == ObjectState.Inactive)
			{
				effect.cachedTransform.localPosition = pos;
				effect.Play();
				break;
			}
		}
		// Damage texts are reused round robin, back to 0 after the last.
		if (currentTextCount != damage.Length)
		{
			damage[currentTextCount].gameObject.SetActive(true);
			// The shared parent moves to the hit point, so texts already showing move with it.
			damageTexts.localPosition = pos;
			// Power is truncated toward zero, so 12.7 shows as "- 12".
			damage[currentTextCount].text = "- " + (int)power;
			damage[currentTextCount].animation.Play();
			currentTextCount = (currentTextCount + 1) % damage.Length;
		}

		else
		{
			// Resets an out-of-range index without showing text for this hit.
			currentTextCount = 0;
		}
	}

	/// <summary>
	/// Local y of -4 is the fixed spot where the dust plays.
	/// </summary>
	public void SetDust()
	{
		dust.cachedTransform.localPosition = new Vector3(0, -4, 0);
		dust.Play();
	}
}
