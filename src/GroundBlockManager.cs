/*
 * Lays out pooled ground tiles in a zigzag of rows seven columns wide. Awake fills a pool of 150
 * tiles parked off-screen. SetBlock lays the first vert rows, NextBlock adds one row at
 * currentVert, and Clear deactivates the tiles and resets the counters. The shared dir flips after
 * each row and picks which edge column is left out, while GetGroundBlock hands out the first
 * inactive tile or grows the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroundBlockManager : ObjectBase
{
    private static GroundBlockManager m_instance;
    public static GroundBlockManager Instance
    {
        get
        {
            return m_instance;
        }
    }

	public GameObject blockGroundGameObject;
	
	public float blockStartX;
	public float blockStartY;
	public float marginX;
	public float marginY;

	public List<BackgroundObject> groundObjects = new List<BackgroundObject>();

    public int vert = 15;
    /// <summary>
    /// Row index that NextBlock places next; Awake and Clear set it to vert, the row just below
    /// those SetBlock lays.
    /// </summary>
    private int currentVert = 16;
    /// <summary>
    /// At -1 column 0 is left out, and at +1 column 6 is. Starting from -1, row 0 skips column 0,
    /// row 1 skips column 6 and row 2 skips column 0 again.
    /// </summary>
    private int dir = -1;

	void Awake()
	{
        m_instance = this;
        for (int i = 1; i <= 150; i++)
		{
			// Pooled tiles wait at (999,999,999) until SetPosition places them.
			GameObject newObject = Instantiate(blockGroundGameObject, new Vector3(999,999,999), Quaternion.identity) as GameObject;
			newObject.name = "ground" + i;
			newObject.transform.parent = cachedTransform;
			groundObjects.Add(newObject.GetComponent<BackgroundObject>());	
		}


        currentVert = vert;
	}

	public void SetBlock()
	{
		// Each row places six tiles, so the default vert of 15 uses 90 of the 150 pooled.
		for (int i = 0; i < vert; i++)
		{
			for (int j = 0; j < 7; j++ )
			{
				if (dir == -1)
				{
					if (j != 0)
					{
						BackgroundObject currentObj = GetGroundBlock();
                        currentObj.SetState(ObjectState.Active);

                        if (GameManager.stage == 1)
                        {
                            // Column j, row i sits j*marginX right of blockStartX and i*marginY
                            // below blockStartY; stages other than 1 drop it a further 0.065.
                            currentObj.SetPosition(new Vector3(blockStartX + (j * marginX), blockStartY - (i * marginY), 0));
                        }
                        else
                        {
                            currentObj.SetPosition(new Vector3(blockStartX + (j * marginX), blockStartY - (i * marginY) - 0.065f, 0));
                        }

                        currentObj.SetGround(GameManager.stage);
					}
				}
				else
				{
                    if (j != 6)
                    {
                        BackgroundObject currentObj = GetGroundBlock();
                        currentObj.SetState(ObjectState.Active);

                        if (GameManager.stage == 1)
                        {
                            currentObj.SetPosition(new Vector3(blockStartX + (j * marginX), blockStartY - (i * marginY), 0));
                        }
                        else
                        {
                            currentObj.SetPosition(new Vector3(blockStartX + (j * marginX), blockStartY - (i * marginY) - 0.065f, 0));
                        }

                        currentObj.SetGround(GameManager.stage);
                    }
				}
			}
			// dir carries over, so NextBlock's first row continues the alternation from the last
			// row laid here.
			dir *= -1;
		}
	}
    
    public void NextBlock()
    {
        for (int j = 0; j < 7; j++)
        {
            if (dir == -1)
            {
                if (j != 0)
                {
                    BackgroundObject currentObj = GetGroundBlock();
                    currentObj.SetState(ObjectState.Active);
                    if (GameManager.stage == 1)
                    {
                        currentObj.SetPosition(new Vector3(blockStartX + (j * marginX), blockStartY - (currentVert * marginY), 0));
                    }
                    else
                    {
                        currentObj.SetPosition(new Vector3(blockStartX + (j * marginX), blockStartY - (currentVert * marginY) - 0.065f, 0));
                    }

                    currentObj.SetGround(GameManager.stage);
                }
            }
            else
            {
                if (j != 6)
                {
                    BackgroundObject currentObj = GetGroundBlock();
                    currentObj.SetState(ObjectState.Active);
                    if (GameManager.stage == 1)
                    {
                        currentObj.SetPosition(new Vector3(blockStartX + (j * marginX), blockStartY - (currentVert * marginY), 0));
                    }
                    else
                    {
                        currentObj.SetPosition(new Vector3(blockStartX + (j * marginX), blockStartY - (currentVert * marginY) - 0.065f, 0));
                    }

                    currentObj.SetGround(GameManager.stage);
                }
            }
        }
        dir *= -1;
        // Advancing the row makes repeated calls stack rows downward, e.g. rows 15, 16, 17 after
        // SetBlock with vert 15.
        currentVert++;
    }

	/// <summary>
	/// Returns the first Inactive tile by linear scan; the caller must activate it, or the next
	/// call returns the same tile.
	/// </summary>
	public BackgroundObject GetGroundBlock()
	{
		BackgroundObject pickItem = null;
		for (int i = 0; i < groundObjects.Count; i++)
		{
            if (groundObjects[i].currentState == ObjectState.Inactive)
			{
				pickItem = groundObjects[i];
                break;
            }
		}

		// With no inactive tile the pool grows by one, and the new tile stays in the list for
		// reuse.
		if (pickItem == null)
		{
			GameObject newObject = Instantiate(blockGroundGameObject, new Vector3(999, 999, 999), Quaternion.identity) as GameObject;
			newObject.name = "new ground";
			newObject.transform.parent = cachedTransform;
			BackgroundObject obj = newObject.GetComponent<BackgroundObject>();
			groundObjects.Add(obj);	
			pickItem = obj;
		}		
		
		return pickItem;
	}

	public void Clear()
	{
        for (int i = 0; i < groundObjects.Count; i++)
        {
            if (groundObjects[i].currentState == ObjectState.Active)
			{
				groundObjects[i].SetState(ObjectState.Inactive);
            }
        }
        // Restores the start state, so the next SetBlock again leaves out column 0 on row 0.
        dir = -1;
        currentVert = vert;
	}
}
