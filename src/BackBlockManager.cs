/*
 * Singleton that lays out the background tile grid, seven tiles per row going downward, using a
 * pool of BackgroundObject instances. Awake creates 200 tiles up front, and GetBackBlock hands out
 * the first inactive one, growing the pool when none is free. SetBlock fills the first vert rows
 * and adds a wide shadow strip, and NextBlock appends one row at currentVert. Clear deactivates
 * every tile and resets the row counter so SetBlock can start over.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackBlockManager : ObjectBase {

	static BackBlockManager m_instance = null;
	
	public static BackBlockManager Instance {
		get {
			return m_instance;
		}
	}

	public GameObject blockBackGameObject;
	public Sprite BackblockShadow;

	public List<BackgroundObject> backObjects = new List<BackgroundObject>();
	
	/// <summary>
	/// Position of the top-left tile: columns step right by marginX and rows step down by marginY.
	/// </summary>
	public float blockStartX = 0f;
	public float blockStartY = 0f;

	public float marginX = 0f;
	public float marginY = 0f;

	/// <summary>
	/// Number of rows SetBlock places, and the row NextBlock starts from after Awake or Clear.
	/// </summary>
	public int vert = 15;

	#region Unity Functions
	void Awake()
	{
		m_instance = this;

		for(int i = 1; i <= 200; ++i) {
			// Parked far off-screen, and BackgroundObject's Awake deactivates each tile, so all of
			// them start out free.
			GameObject backObject = Instantiate(blockBackGameObject, new Vector3(999,999,999), Quaternion.identity) as GameObject;
			backObject.name = "back" + i;
			backObject.transform.parent = cachedTransform;
			backObjects.Add(backObject.GetComponent<BackgroundObject>());
		}



		currentVert = vert;
	}
	#endregion

	public void SetBlock()
	{
		for(int j = 0; j < vert; j++)
		{
			for(int i = 0; i < 7; ++i)
			{
				var backBlock = GetBackBlock();
				backBlock.SetState(ObjectState.Active);
				// Row j, column i sits at (blockStartX + i*marginX, blockStartY - j*marginY). For
				// example, with marginY 1 the row j=2 is 2 units below blockStartY.
				backBlock.SetPosition(new Vector3(blockStartX + i * marginX, blockStartY - j * marginY, 0));
				backBlock.cachedTransform.localScale =  new Vector2(1.0f, 0.76f);
				backBlock.cachedSpriteRenderer.sortingOrder = -2;
				// The sprite comes from ThemeManager for GameManager.stage, which counts from 1.
				backBlock.SetBackground(GameManager.stage);
			
			}

			// The shadow strip is placed once, after the first row, at a fixed position and
			// sortingOrder -1, which draws it above the tiles at -2.
			if(j == 0)
			{
				var shadow = GetBackBlock();
				shadow.SetState(ObjectState.Active);
				shadow.SetPosition(new Vector3(0, -5.54f, 0));
				shadow.cachedTransform.localScale =  new Vector2(72.1f, 0.76f);
				shadow.cachedSpriteRenderer.sortingOrder = -1;
				shadow.cachedSpriteRenderer.sprite = BackblockShadow;
			}
		}


	}

	public void NextBlock()
	{
		for(int i = 0; i < 7; ++i)
		{
			var backBlock = GetBackBlock();
			backBlock.SetState(ObjectState.Active);
			backBlock.SetPosition(new Vector3(blockStartX + i * marginX, blockStartY - currentVert * marginY, 0));
			backBlock.cachedTransform.localScale =  new Vector2(1.0f, 0.76f);
			backBlock.cachedSpriteRenderer.sortingOrder = -2;
			backBlock.SetBackground(GameManager.stage);

		}

		// Each call extends the grid by one row. With vert 15, the first call fills row 15, right
		// after SetBlock's rows 0 to 14.
		currentVert++;
	}

	/// <summary>
	/// The starting value of 16 is replaced by vert in Awake.
	/// </summary>
	private int currentVert = 16;

	public BackgroundObject GetBackBlock()
	{
		BackgroundObject target = null;
		// Returns the first inactive tile, so the caller must activate it before calling again or
		// the same tile comes back.
		for(int i = 0; i < backObjects.Count; ++i)
		{
			if(backObjects[i].currentState == ObjectState.Inactive)
			{
				target = backObjects[i];
				break;
			}
		}


		if(target == null)
		{
			GameObject newBackObject = Instantiate(blockBackGameObject, new Vector3(999,999,999), Quaternion.identity) as GameObject;
			newBackObject.name = "new back";
			newBackObject.transform.parent = cachedTransform;
			BackgroundObject newBack = newBackObject.GetComponent<BackgroundObject>();
			backObjects.Add(newBack);
			target = newBack;
		}

		return target;
	}

	public void Clear()
	{
		for(int i = 0; i < backObjects.Count; ++i)
		{
			if(backObjects[i].currentState == ObjectState.Active)
			{
				backObjects[i].SetState(ObjectState.Inactive);
			}
		}	

		currentVert = vert;	
	}
}
