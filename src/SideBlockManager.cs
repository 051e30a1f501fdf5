/*
 * Keeps a reusable pool of side wall blocks laid out as rows of left/right pairs. Awake
 * instantiates 70 blocks parked offscreen. SetBlock then places the first vert rows by direct
 * index, and NextBlock appends one more row at currentVert using free blocks. Clear deactivates
 * everything and resets currentVert so the next layout starts fresh. Stages 2 to 4 use a narrower
 * x position than the others.
 */
using UnityEngine;
using System.Collections.Generic;

public class SideBlockManager : ObjectBase
{
	private static SideBlockManager m_instance;
	public GameObject blockWallGameObject;

	#region BlockList
	public List<BackgroundObject> wallObjects = new List<BackgroundObject>();
	#endregion

	#region BlockPosition
	public float leftBlockX = -3f;
	public float rightBlockX = 3f;
	public float blockStartY = -5.515f;
	public float marginY;
	public int vert = 10;
	/// <summary>
	/// Number of the next row NextBlock places. It is reset to vert by Awake and Clear.
	/// </summary>
	public int currentVert = 11;
	#endregion

	#region extra Block
	private float extraMargin = 0.07f;
	private float extraLeftBlockX = -2.715f;
	private float extraRightBlockX = 2.715f;
	#endregion

	private Vector3 m_normalLeft;
	private Vector3 m_normalRight;
	private Vector3 m_extraLeft;
	private Vector3 m_extraRight;

	public static SideBlockManager Instance
	{
		get { return m_instance; }
	}

	private void Awake()
	{
		m_instance = this;

		// SetBlock uses indexes 0 to 2·vert−1 directly, so vert must stay at 35 or below with
		// these 70 blocks.
		for (int i = 1; i <= 70; ++i)
		{
			GameObject go = Instantiate(blockWallGameObject, new Vector3(999f, 999f, 999f), Quaternion.identity) as GameObject;
			go.name = "side" + i;
			go.transform.parent = this.cachedTransform;
			wallObjects.Add(go.GetComponent<BackgroundObject>());
		}

		currentVert = vert;
	}

	public void SetBlock()
	{
		for (int i = 0; i < vert; i++)
		{
			for (int k = 0; k < 2; k++)
			{
				// Each row uses two consecutive entries; row 3 on the right side is index 7.
				int blockIndex = (i * 2) + k;
				wallObjects[blockIndex].SetState(ObjectState.Active);

				if (k == 0)
				{
					// Stages 2, 3 and 4 use ±2.715, while stage 1 and stages 5 and up use ±3.
					if (GameManager.stage != 1 && GameManager.stage < 5)
					{
						// Rows go downward: row i sits marginY·i below blockStartY.
						wallObjects[blockIndex].SetPosition(new Vector3(extraLeftBlockX, blockStartY - (marginY * i), 0));
					}
					else
					{
						wallObjects[blockIndex].SetPosition(new Vector3(leftBlockX, blockStartY - (marginY * i), 0));
					}

					wallObjects[blockIndex].SetLeftSide(GameManager.stage);
				}
				else
				{
					if (GameManager.stage != 1 && GameManager.stage < 5)
					{
						wallObjects[blockIndex].SetPosition(new Vector3(extraRightBlockX, blockStartY - (marginY * i), 0));
					}
					else
					{
						wallObjects[blockIndex].SetPosition(new Vector3(rightBlockX, blockStartY - (marginY * i), 0));
					}

					wallObjects[blockIndex].SetRightSide(GameManager.stage);
				}
				wallObjects[blockIndex].cachedTransform.localScale = new Vector2(1f, 1.25f);
			}
		}
	}

	public void NextBlock()
	{
		// With vert 10, SetBlock fills rows 0 to 9, so the first NextBlock after a Clear or Awake
		// places row 10 directly below them.
		for (int k = 0; k < 2; k++)
		{
			BackgroundObject obj = GetSideBlock();
			obj.SetState(ObjectState.Active);

			if (k == 0)
			{
				if (GameManager.stage != 1 && GameManager.stage < 5)
				{
					obj.SetPosition(new Vector3(extraLeftBlockX, blockStartY - (marginY * currentVert), 0));
				}
				else
				{
					obj.SetPosition(new Vector3(leftBlockX, blockStartY - (marginY * currentVert), 0));
				}
				
				obj.SetLeftSide(GameManager.stage);
			}
			else
			{
				if (GameManager.stage != 1 && GameManager.stage < 5)
				{
					obj.SetPosition(new Vector3(extraRightBlockX, blockStartY - (marginY * currentVert), 0));
				}
				else
				{
					obj.SetPosition(new Vector3(rightBlockX, blockStartY - (marginY * currentVert), 0));
				}

				obj.SetRightSide(GameManager.stage);
			}
			obj.cachedTransform.localScale = new Vector2(1f, 1.25f);
		}

		currentVert++;
	}

	/// <summary>
	/// Returns the first inactive block. If none is free, it instantiates another and adds it to
	/// the pool, so the pool can grow beyond 70.
	/// </summary>
	public BackgroundObject GetSideBlock()
	{
		BackgroundObject obj = null;
		
		for (int i = 0; i < wallObjects.Count; i++)
		{
			if (wallObjects[i].currentState == ObjectState.Inactive)
			{
				obj = wallObjects[i];
				break;
			}
		}

		if (obj == null)
		{
			GameObject go = Instantiate(blockWallGameObject, new Vector3(999f, 999f, 999f), Quaternion.identity) as GameObject;
			go.name = "new side";
			go.transform.parent = this.cachedTransform;
			BackgroundObject newBlock = go.GetComponent<BackgroundObject>();
			wallObjects.Add(newBlock);
			obj = newBlock;
		}
		
		return obj;
	}

	public void Clear()
	{
		for (int i = 0; i < wallObjects.Count; i++)
		{
			if (wallObjects[i].currentState == ObjectState.Active)
				wallObjects[i].SetState(ObjectState.Inactive);
		}

		// Resetting here lets NextBlock continue from the row after a fresh SetBlock.
		currentVert = vert;
	}
}
