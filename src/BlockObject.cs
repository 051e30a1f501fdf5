/*
 * A pooled block that the character digs through. SetBlock places it, picks its sprite from
 * ThemeManager by stage and type, and sets its energy from its level and
 * GameManager.magicNumberFromStage; Hurdle blocks hide their own sprite and show the hurdle child
 * with a monster sprite instead. Break is called once per hit: it scales and randomizes the power,
 * plays an effect or sound, and then either subtracts the power from the energy (showing a damage
 * text and a cracked sprite) or removes the block and drops coins or a bonus box. Hurdles are
 * first turned into DeadHurdle by HurdleBreak, so the next Break removes them outright. Break's
 * return value tells the caller whether the block left play.
 */
using System;
using UnityEngine;

public class BlockObject : ObjectBase
{
    /// <summary>
    /// Drives every switch in SetBlock and Break; HurdleBreak changes it from Hurdle to DeadHurdle.
    /// </summary>
    public BlockManager.BlockType currentType;
    /// <summary>
    /// Meaningful only while currentType is Hurdle; it is chosen at random in SetBlock and indexes
    /// the stage's monster sprite array.
    /// </summary>
    public BlockManager.HurdleType currentHurdleType;

    public int number;

    /// <summary>
    /// SetBlock sets this to 5, or 3 when unlockedStages[5] is set; HurdleBreak acts only when it
    /// is exactly 0 and then sets it to -1, so a hurdle pays out once.
    /// </summary>
    public int breakHurdleCount;

    /// <summary>
    /// Index of the next damage TextMesh that Break will show; it cycles through the damage array.
    /// </summary>
    public int currentTextCount = 0;

    /// <summary>
    /// Child object that shows the monster sprite for Hurdle blocks; its renderer is disabled for
    /// the other types.
    /// </summary>
    public ObjectBase hurdle;
	
	/// <summary>
	/// Floating damage texts, reused in turn by Break on hits that don't destroy the block.
	/// </summary>
	public TextMesh[] damage;
	/// <summary>
	/// Remaining health; SetBlock overwrites this default, and Break subtracts each surviving hit
	/// from it.
	/// </summary>
	public float currentEnergy = 2f;
    /// <summary>
    /// Energy at spawn, used as the denominator when Break picks the crack sprite.
    /// </summary>
    public float totalEnergy = 2f;
	public int level = 1;

    public override void SetState(ObjectState state)
	{
		base.SetState(state);
	}

	/// <summary>
	/// Only moves each damage text back to the block's local origin; it neither hides the texts nor
	/// resets currentTextCount.
	/// </summary>
	public void DamageTextReset()
	{
		for(int i = 0; i < damage.Length; ++i)
		{
			damage[i].gameObject.transform.localPosition = Vector3.zero;
		}
	}

    /// <summary>
    /// Energy example: an Earth block at level 3 with magicNumberFromStage 2 gets 3 * 0.8 * 2 + 1 =
    /// 5.8. Sprite index [stage - 1][0] is the uncracked sprite; Break later swaps in [1] and [2].
    /// GameManager.stage must be at least 1.
    /// </summary>
    public void SetBlock(Vector3 pos, BlockManager.BlockType type, int level)
    {
		cachedTransform.localPosition = pos;
        currentType = type;
		this.level = level;
        var isHurdle = false;
		int magicCount = GameManager.magicNumberFromStage;
		
        switch (currentType)
        {
			case BlockManager.BlockType.Earth:
                cachedSpriteRenderer.sprite = ThemeManager.Instance.soilBlock[GameManager.stage - 1][0];
				currentEnergy = level * 0.8f * magicCount +1;
				break;
            case BlockManager.BlockType.Wood:
                cachedSpriteRenderer.sprite = ThemeManager.Instance.woodBlock[GameManager.stage - 1][0];
				currentEnergy = level * 1f * magicCount + 1.5f;
				break;
            case BlockManager.BlockType.Mineral:
                cachedSpriteRenderer.sprite = ThemeManager.Instance.mineralBlock[GameManager.stage - 1][0];
				currentEnergy = level * 1.5f * magicCount + 2;
				break;
            // A hurdle uses the soil sprite and the Mineral energy formula, but the renderer that
            // shows this sprite is disabled below.
            case BlockManager.BlockType.Hurdle:
                cachedSpriteRenderer.sprite = ThemeManager.Instance.soilBlock[GameManager.stage - 1][0];
                currentEnergy = level * 1.5f * magicCount + 2;

                isHurdle = true;
                break;
        }

        if (isHurdle == true)
        {
            hurdle.cachedSpriteRenderer.enabled = true;
            cachedSpriteRenderer.enabled = false;

            // The roll is cast straight to HurdleType, so it must be a valid HurdleType value, and
            // it also indexes the monster sprite array.
            var rand = Util.Rand(0, 1);
            breakHurdleCount = 5;
            breakHurdleCount -= GameManager.unlockedStages[5] ? 2 : 0;
            currentHurdleType = (BlockManager.HurdleType)rand;

            // Only hurdle blocks get an enabled collider; the other branch disables it.
            cachedCollider2D.enabled = true;
            hurdle.cachedSpriteRenderer.sprite = ThemeManager.Instance.monster[GameManager.stage - 1][(int)currentHurdleType];

            // Even-level Weak hurdles are mirrored. Every branch sets the scale, so a pooled block
            // never keeps a flip from its previous use.
            if (currentHurdleType == BlockManager.HurdleType.Weak && level % 2 == 0)
            {
                cachedTransform.localScale = new Vector2(-1, 1);
            }
            else
            {
                cachedTransform.localScale = new Vector2(1, 1);
            }
        }
        else
        {
            hurdle.cachedSpriteRenderer.enabled = false;
            cachedSpriteRenderer.enabled = true;
            cachedCollider2D.enabled = false;
            cachedTransform.localScale = new Vector2(1, 1);
        }

        // Captured after the type formula, so the crack ratio in Break starts at 1.
        totalEnergy = currentEnergy;
    }

    /// <summary>
    /// Applies one hit and returns true if the block was removed from play. Power rises by 30% when
    /// unlockedStages[5] is set, is randomized to 90–115% outside the tutorial, and is then clamped
    /// to at least 1. Example: power 10 becomes 13, then a random value between 11.7 and 14.95.
    /// </summary>
    public bool Break(float power, int line)
    {

		if(GameManager.unlockedStages[5])
        {
            power += power * 0.01f * 30;
        }

        if (!Tutorial.Instance.isPlay)
        {
            power = UnityEngine.Random.Range(power * 0.9f, power * 1.15f);
        }

        power = Mathf.Max(1, power);

        // Hit feedback only; for hurdles the animation and sound play only when unlockedStages[8]
        // is set.
        switch (currentType)
        {
			case BlockManager.BlockType.Earth:
                EffectManager.Instance.SetEffect(EffectManager.EffectType.soil, cachedTransform.position, power);
                break;
            case BlockManager.BlockType.Wood:
                EffectManager.Instance.SetEffect(EffectManager.EffectType.wood, cachedTransform.position, power);
                break;
            case BlockManager.BlockType.Mineral:
                EffectManager.Instance.SetEffect(EffectManager.EffectType.mineral, cachedTransform.position, power);
                break;
            case BlockManager.BlockType.Hurdle:
                if (GameManager.unlockedStages[8])
                {
                    hurdle.cachedAnimation.Play("BreakHurdle");

                    switch (currentHurdleType)
                    {
                        case BlockManager.HurdleType.Slow:
                            AudioManager.Instance.PlaySFX(AudioManager.SFXType.TouchWeb, true);
                            break;
                        case BlockManager.HurdleType.Weak:
                            AudioManager.Instance.PlaySFX(AudioManager.SFXType.TouchMonster, true);
                            break;
                    }
                }
                break;
        }
		
		bool isBroken = false;
		
        // A DeadHurdle, set by HurdleBreak, is removed on its next hit whatever the power.
        if (currentType == BlockManager.BlockType.DeadHurdle)
        {
            isBroken = true;
            SetState(ObjectState.Inactive);

            // This removes whichever entry is at index 0, not a search for this block; the count
            // guard skips removal on an empty list.
            if (BlockManager.Instance.currentBlockList.Count != 0)
            {
                BlockManager.Instance.currentBlockList.RemoveAt(0);
            }
        }
        else if (currentEnergy - power < 0)
        {
            // Reached only when power exceeds the remaining energy; equal power leaves the block
            // alive at 0 energy in the branch below. With unlockedStages[4] the roll is drawn from
            // 0–70 instead of 0–100, so the bonus test rand < magicNumberFromStage / 2 succeeds
            // more often. That test uses integer division: 7 gives a threshold of 3.
            var rand = Util.Rand(0, GameManager.unlockedStages[4] ? 70 : 100);

            bool isHurdleBreak = false;
            // This equals level * magicNumberFromStage cubed, truncated to int. Example: magic 2
            // and level 3 give 2 * 3 * 4 = 24.
            var coinCount = (int)(GameManager.magicNumberFromStage * level * Mathf.Pow(GameManager.magicNumberFromStage, 2));

            // Each type either spawns a bonus box or passes 2, 3 or 4 as SetCoin's first argument,
            // never both.
            switch (currentType)
            {
                case BlockManager.BlockType.Earth:
                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.DestroySoil, true);
                    if (rand < GameManager.magicNumberFromStage / 2)
                    {
                        BonusManager.Instance.SetBonus(cachedTransform.position);
                    }
                    else
                    {
                        CoinManager.Instance.SetCoin(2, coinCount, cachedTransform.position);
                    }
                    break;
                case BlockManager.BlockType.Wood:
                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.DestroyWood, true);
                    if (rand < GameManager.magicNumberFromStage / 2)
                    {
                        BonusManager.Instance.SetBonus(cachedTransform.position);
                    }
                    else
                    {
                        CoinManager.Instance.SetCoin(3, coinCount, cachedTransform.position);
                    }
                    break;
                case BlockManager.BlockType.Mineral:
                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.DestroyRock, true);
                    if (rand < GameManager.magicNumberFromStage / 2)
                    {
                        BonusManager.Instance.SetBonus(cachedTransform.position);
                    }
                    else
                    {
                        CoinManager.Instance.SetCoin(4, coinCount, cachedTransform.position);
                    }
                    break;
                // Sound and reward need unlockedStages[8], but isHurdleBreak is set in either
                // case. currentEnergy is not reduced on this path.
                case BlockManager.BlockType.Hurdle:
                    if (GameManager.unlockedStages[8])
                    {
                        switch (currentHurdleType)
                        {
                            case BlockManager.HurdleType.Slow:
                                AudioManager.Instance.PlaySFX(AudioManager.SFXType.DestroyWeb, true);
                                break;
                            case BlockManager.HurdleType.Weak:
                                AudioManager.Instance.PlaySFX(AudioManager.SFXType.DestroyMonster, true);
                                if (rand < GameManager.magicNumberFromStage / 2)
                                {
                                    BonusManager.Instance.SetBonus(cachedTransform.position);
                                }
                                else
                                {
                                    CoinManager.Instance.SetCoin(4, coinCount, cachedTransform.position);
                                }
                                break;
                        }
                    }
                    isHurdleBreak = true;
                    break;
            }

            // A Slow hurdle slows characters[0] and is always removed. A Weak hurdle is removed
            // only when unlockedStages[8] is set; otherwise Break returns false and the block
            // stays.
            if (isHurdleBreak)
            {
                switch (currentHurdleType)
                {
                    case BlockManager.HurdleType.Slow:
                        {
                            CharacterManager.Instance.characters[0].Slow();

                            SetState(ObjectState.Inactive);

                            if (BlockManager.Instance.currentBlockList.Count != 0)
                            {
                                BlockManager.Instance.currentBlockList.RemoveAt(0);
                            }
                            isBroken = true;
                        }

                        break;
                    case BlockManager.HurdleType.Weak:
                        {
                            if (GameManager.unlockedStages[8])
                            {
                                SetState(ObjectState.Inactive);

                                if (BlockManager.Instance.currentBlockList.Count != 0)
                                {
                                    BlockManager.Instance.currentBlockList.RemoveAt(0);
                                }
                                isBroken = true;
                            }
                            else
                            {
                                isBroken = false;
                            }
                        }

                        break;
                }

            }
            else
            {
                // Ordinary blocks are deactivated and leave the list once their energy would go
                // below zero.
                SetState(ObjectState.Inactive);
                if (BlockManager.Instance.currentBlockList.Count != 0)
                {
                    BlockManager.Instance.currentBlockList.RemoveAt(0);
                }
                isBroken = true;

            }
        }
        else
        {
			// The block survives this hit.
			currentEnergy -= power;

            // Shows the next free damage text. When all of them are in use, this hit shows none
            // and only resets the index, so the next hit starts again at slot 0.
            if (currentTextCount != damage.Length)
            {
                damage[currentTextCount].gameObject.SetActive(true);
                damage[currentTextCount].text = "- " + (int)power;
                damage[currentTextCount].animation.Play();
                currentTextCount++;
            }
            else
            {
                currentTextCount = 0;
            }
			
			// Crack stage from the remaining fraction: 0.2 or less gives 2, 0.7 or less gives 1,
			// otherwise 0. Example: 3.0 of 5.8 is about 0.52, which gives 1.
			var crackIndex = 0;
			
			if(currentEnergy / totalEnergy <= 0.2f)
			{
				crackIndex = 2;
			}
			else if(currentEnergy / totalEnergy <= 0.7f)
			{
				crackIndex = 1;
			}
			
			// Hurdle and DeadHurdle blocks keep their sprite here.
			switch(currentType)
			{
				case BlockManager.BlockType.Earth:
                    cachedSpriteRenderer.sprite = ThemeManager.Instance.soilBlock[GameManager.stage - 1][crackIndex];
					break;
				case BlockManager.BlockType.Wood:
					cachedSpriteRenderer.sprite = ThemeManager.Instance.woodBlock[GameManager.stage - 1][crackIndex];
					break;
				case BlockManager.BlockType.Mineral:
					cachedSpriteRenderer.sprite = ThemeManager.Instance.mineralBlock[GameManager.stage - 1][crackIndex];
					break;
			}
        }

        return isBroken;
    }

    public void HideText()
    {
    }

    /// <summary>
    /// Acts only when breakHurdleCount is exactly 0. It marks the hurdle dead (count -1, monster
    /// hidden, type DeadHurdle) and pays magicNumberFromStage squared times level to the power 1.1
    /// in coins. Example: magic 2 and level 4 give 4 * 4.59, which truncates to 18.
    /// </summary>
    public void HurdleBreak()
    {
        if (breakHurdleCount == 0)
        {
            // During the tutorial, the first hurdle counts toward CharacterManager only: it skips
            // the global counter, achievements and bonus roll, and opens the hurdle info instead.
            if (Tutorial.Instance.isPlay == true && Tutorial.Instance.isFirstHurdleRemoved == false)
            {
                CharacterManager.Instance.breakMonsterCount++;
                breakHurdleCount = -1;
                hurdle.cachedSpriteRenderer.enabled = false;
                currentType = BlockManager.BlockType.DeadHurdle;
                var rand = Util.Rand(0, GameManager.unlockedStages[4] ? 70 : 100);
                CoinManager.Instance.SetCoin(3, (int)(GameManager.magicNumberFromStage * GameManager.magicNumberFromStage * Mathf.Pow(level, 1.1f)), cachedTransform.position);

                Tutorial.Instance.OpenHurdleInfo();
            }
            else
            {

                CharacterManager.Instance.breakMonsterCount++;
                GameManager.breakMonster++;

                // An achievement is incremented only when the counter lands exactly on one of
                // these values.
                switch (GameManager.breakMonster)
                {
                    case 10:
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Hurdles10, 1);
                        break;
                    case 25:
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Hurdles25, 1);
                        break;
                    case 50:
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Hurdles50, 1);
                        break;
                    case 100:
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Hurdles100, 1);
                        break;
                    case 500:
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Hurdles500, 1);
                        break;
                }


                breakHurdleCount = -1;
                hurdle.cachedSpriteRenderer.enabled = false;
                currentType = BlockManager.BlockType.DeadHurdle;
                var rand = Util.Rand(0, GameManager.unlockedStages[4] ? 70 : 100);
                CoinManager.Instance.SetCoin(3, (int)(GameManager.magicNumberFromStage * GameManager.magicNumberFromStage * Mathf.Pow(level, 1.1f)), cachedTransform.position);
                // Here a bonus box can appear in addition to the coins, not instead of them.
                if (rand < GameManager.magicNumberFromStage / 2)
                {
                    BonusManager.Instance.SetBonus(cachedTransform.position);
                }
            }
        }
    }
}
