/*
 * Fades a pooled cloud sprite in, drifts it sideways, then fades it out and returns it to
 * ObjectPool. setCloud picks the sprite and restarts both coroutines. moveUpdate moves the cloud,
 * decides when it is done and waits for the fade-out before recycling it. Non-stage clouds move
 * left in world space; stage clouds drift in local space within a narrow band.
 */
using UnityEngine;
using System.Collections;

public class Cloud : ObjectBase
{
	public enum CloudType
	{
		Sphinx,
		Colosseum,
		OperaHouse
	}
	public float  speed;

	public Sprite[] cloudSprites;

	public int mCloudType;

	public bool  isStageCloud;

	public bool  isRandomSpeed = true;

	public void  setCloud ( int  type  )
	{

		Color color = cachedSpriteRenderer.color;
		color.a = 0f;
		cachedSpriteRenderer.color = color;
		if ( !isStageCloud )
		{
			// Types 10 and 11 alternate on each call whatever type is passed, so cloudSprites
			// needs at least 12 entries when they are used.
			if( mCloudType == 10 || mCloudType == 11 )
				mCloudType = ( mCloudType == 10 ) ? 11 : 10;
			else
				mCloudType = type;
			
			cachedSpriteRenderer.sprite = cloudSprites[mCloudType];
		}
		
		// Stops the movement of an earlier use of this pooled cloud, so only one moveUpdate drives
		// it.
		StopAllCoroutines ();
		StartCoroutine ( "moveUpdate" );
		StartCoroutine ( "alphaUpdate" , true );
	}

	IEnumerator moveUpdate()
	{
		float targetXPos = 0;
		// non stage cloud
		if (!isStageCloud)
			targetXPos = Random.Range(-6f, -7f);
		// stage cloud
		else
			targetXPos = Random.Range(cachedTransform.localPosition.x - 2.5f, cachedTransform.localPosition.x + 2.5f);

		float curXPos = 0;
	
		// non stage cloud
		if (!isStageCloud)
			curXPos = cachedTransform.position.x;
		// stage cloud
		else
			curXPos = cachedTransform.localPosition.x;

		bool once = false;		

		if (isRandomSpeed)
		{
			// non stage cloud
			if (!isStageCloud)
				speed = Random.Range(0.2f, 0.4f);
			// stage cloud 
			else
				speed = Random.Range(0.02f, 0.055f);
		}	

		float timer = 0;

		while (true)
		{
			Vector2 position;

			// non stage cloud
			if (!isStageCloud)
				position = cachedTransform.position;
			// stage cloud
			else
				position = cachedTransform.localPosition;

			// stage cloud
			if (isStageCloud)
			{
				// Direction follows the sign of targetXPos: zero or more moves right and mirrors
				// the sprite, anything less moves left.
				if (targetXPos >= 0)
				{
					curXPos += Time.deltaTime * speed;
					cachedTransform.localScale = new Vector2(-1, 1);
				}
				else
				{
					curXPos -= Time.deltaTime * speed;
					cachedTransform.localScale = Vector2.one;
				}
			}
			// non stage cloud
			else
				curXPos -= Time.deltaTime*speed;

			position.x = curXPos;

			// non stage cloud
			if (!isStageCloud)
				cachedTransform.position = position;
			else
			{
				// A stage cloud ends as soon as its local x reaches 1.75 or -1.75.
				if (position.x >= 1.75f || position.x <= -1.75f)
				{
					// once makes sure each of the three exits fades out and recycles only one
					// time.
					if (!once)
					{
						once = true;
						yield return StartCoroutine("alphaUpdate", false);
						ObjectPool.Recycle(name, cachedGameObject);
						break;
					}
				}

				cachedTransform.localPosition = position;
			}

			if (Mathf.Abs(curXPos - targetXPos) <= 0.1f && !once)
			{
				once = true;
				yield return StartCoroutine("alphaUpdate", false);
				ObjectPool.Recycle(name, cachedGameObject);
				break;
			}

			// Any cloud is retired after 60 s, even if it never reaches its target.
			timer += Time.deltaTime;
			if (timer >= 60f)
			{
				if (!once)
				{
					once = true;
					timer = 0;
					yield return StartCoroutine("alphaUpdate", false);
					ObjectPool.Recycle(name, cachedGameObject);
					break;
				}
			}

			yield return null;
		}
	}

	/// <summary>
	/// Changes alpha by 2 per second, so a fade takes about 0.5 s. The loop exits before writing
	/// the value that crossed 1 or 0, so the last alpha written stays just short of it.
	/// </summary>
	IEnumerator alphaUpdate( bool isIncreaseAlpha )
	{
		float alpha;
		if(isIncreaseAlpha)
			alpha = 0;
		else
			alpha = 1;

		Color color = cachedSpriteRenderer.color;
		
		while(true)
		{
			if( isIncreaseAlpha )
			{			
				alpha += Time.deltaTime * 2f;
				if(alpha >= 1)
					break;
			}
			else				
			{
				alpha -= Time.deltaTime * 2f;
				if(alpha <= 0)
					break;
			}

			color.a = alpha;
			cachedSpriteRenderer.color = color;

			yield return null;
		}
	}
}
