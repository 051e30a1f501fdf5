/*
 * Keeps a pool of block objects and lays them out in rows of seven for the play field: a tutorial
 * layout, a normal opening layout, and one extra row at a time. Awake registers the singleton and
 * pre-creates the pool. Each layout method takes blocks from GetBlock, marks them Active, then
 * numbers, positions and types them and appends them to currentBlockList. The shared dir field
 * flips after every row so consecutive rows run from opposite sides, and currentVert tracks the
 * next row NextBlockLine builds. Clear deactivates active blocks and resets dir and currentVert to
 * their starting values.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockManager : ObjectBase {
	private static BlockManager m_instance;

	public Sprite[] blockSprite;
	public Sprite[] earthBlock;
	public Sprite[] woodBlock;
	public Sprite[] mineralBlock;
	public Sprite[] hurdleBlock;

	/// <summary>
	/// The whole pool, active or not; GetBlock grows it and nothing here removes from it.
	/// </summary>
	public List<BlockObject> blockObjects = new List<BlockObject>();
	public List<BlockObject> currentBlockList = new List<BlockObject>();

	public GameObject blockGameObject;

	public float blockStartX = -3f;
	public float blockStartY = -5.5f;
	public float marginX;
	public float marginY;

	public int horiz = 7;
	public int vert = 10;

	private bool isFirstLine = false;

	/// <summary>
	/// Row index for the next NextBlockLine; Awake and Clear set it to vert and each added row
	/// raises it by one.
	/// </summary>
	public int currentVert = 11;

	private bool isAtLastPoint = false;

	public int lastBlockNumber;

	public int shownLine = 0;

    //움직이는 방향
    private float dir = -1f;

	public static BlockManager Instance {
		get {
			return m_instance;
		}
	}

	void Awake () {
		m_instance = this;

		// Pre-creates 100 blocks parked off-screen at (999, 999, 999), named block1 to block100,
		// under this object.
		for(int i=1; i<=100 ; i++) {
			GameObject obj = Instantiate(blockGameObject, new Vector3(999f, 999f, 999f), Quaternion.identity) as GameObject;
			obj.name = "block" + i;
			obj.transform.parent = cachedTransform;
			blockObjects.Add(obj.GetComponent<BlockObject>());
		}

		currentVert = vert;
	}

	/// <summary>
	/// lastBlockCount is the number of leading layout positions left empty: row 0 holds four (j =
	/// 3..6) and later rows seven each. Example: 12 gives startLine = 8 / 7 + 1 = 2 and
	/// skipInStartLine = 8 % 7 = 1, so the first position of row 2 stays empty.
	/// </summary>
	public void SetTutorialBlock(int lastBlockCount){

		int startLine = 0;

		if(lastBlockCount > 4){
			startLine = ((lastBlockCount -4) / 7) + 1;
		}

		int skipInStartLine = (lastBlockCount -4) % 7;

		//첫번째 줄
		if(lastBlockCount <= 4){
				
			for(int i=0 ; i<10 ; i++){

				//스폰용 블럭이 있던 줄(가운데 줄)은 제외
				if(i != 0){

					for(int j=0 ; j<7 ; j++){

						//두번째 줄(광물 찌르기 설명용)
						if(i == 1){

							//첫번째 블럭(나무 캐기)
							if(j == 0){
								
								BlockObject block = GetBlock();
								block.SetState(ObjectState.Active);
								
								// Example: row 1, position 2 gives (1 * 7 + 1) * 3 = 24.
								block.number = (i*7+1) * (j+1);
								
								// x = dir * (blockStartX + j * marginX): with blockStartX = -3 and
								// dir = -1, row 0 starts at x = 3 and steps left by marginX, while
								// the next row, with dir = 1, starts at -3 and steps right.
								Vector3 pos = new Vector3(dir * blockStartX + dir * j * marginX, blockStartY - i * marginY, 0f);
								
								block.SetBlock(pos, BlockType.Wood, i + 1);
								
								currentBlockList.Add (block);

							// 두번째 블럭(광물 찌르기)
							} else if(j == 1){
								BlockObject block = GetBlock();
								block.SetState(ObjectState.Active);
								
								block.number = (i*7+1) * (j+1);
								
								Vector3 pos = new Vector3(dir * blockStartX + dir * j * marginX, blockStartY - i * marginY, 0f);
								
								block.SetBlock(pos, BlockType.Mineral, i + 1);
								
								currentBlockList.Add (block);

							// 세번째 블럭(장애물 찌르기)
							} else if(j == 2){
								BlockObject block = GetBlock();
								block.SetState(ObjectState.Active);
								
								block.number = (i*7+1) * (j+1);
								
								Vector3 pos = new Vector3(dir * blockStartX + dir * j * marginX, blockStartY - i * marginY, 0f);
								
								block.SetBlock(pos, BlockType.Hurdle, i + 1);
								
								currentBlockList.Add (block);

							// 그 외에 것들
							} else{
								BlockObject block = GetBlock();
								block.SetState(ObjectState.Active);
								
								block.number = (i*7+1) * (j+1);
								
								Vector3 pos = new Vector3(dir * blockStartX + dir * j * marginX, blockStartY - i * marginY, 0f);
								
								// The five BlockType names make this bound Length - 3 = 2; only
								// the first three positions of row 1 get fixed types.
								int type = Util.Rand(0, BlockType.GetNames(typeof(BlockType)).Length-3);
								
								block.SetBlock(pos, (BlockType)type, i + 1);
								
								currentBlockList.Add (block);
							}

						} else{

							BlockObject block = GetBlock();
							block.SetState(ObjectState.Active);
							
							block.number = (i*7+1) * (j+1);
							
							Vector3 pos = new Vector3(dir * blockStartX + dir * j * marginX, blockStartY - i * marginY, 0f);
							
							int type = Util.Rand(0, BlockType.GetNames(typeof(BlockType)).Length-3);
							
							block.SetBlock(pos, (BlockType)type, i + 1);
							
							currentBlockList.Add (block);
						}
					}

					dir *= -1f;

				} else {

					//가운데 줄 첫번째 블럭(맨 처음에 흙이 떨어지는 곳)부터
					for(int j=0 ; j<7 ; j++){

						if(j < 3){
							continue;
						}

						//맨 처음에 흙이 떨어지는 곳
						if(j == 3){

							// A row 0 earth block at position j is placed only while
							// lastBlockCount <= j - 3, so a count of 2 leaves positions 3 and 4
							// empty and places 5 and 6.
							if(lastBlockCount == 0){
								BlockObject block = GetBlock();
								block.SetState(ObjectState.Active);
								
								block.number = (i*7+1) * (j+1);
								
								Vector3 pos = new Vector3(dir * blockStartX + dir * j * marginX, blockStartY - i * marginY, 0f);
								
								block.SetBlock(pos, BlockType.Earth, i + 1);
								
								currentBlockList.Add (block);
							}

						// 두번째 흙 블럭
						} else if (j == 4){

							if(lastBlockCount <= 1){
								
								BlockObject block = GetBlock();
								block.SetState(ObjectState.Active);
								
								block.number = (i*7+1) * (j+1);
								
								Vector3 pos = new Vector3(dir * blockStartX + dir * j * marginX, blockStartY - i * marginY, 0f);
								
								block.SetBlock(pos, BlockType.Earth, i + 1);
								
								currentBlockList.Add (block);
							}

						// 세번째 흙 블럭
						} else if (j == 5){

							if(lastBlockCount <= 2){
								
								BlockObject block = GetBlock();
								block.SetState(ObjectState.Active);
								
								block.number = (i*7+1) * (j+1);
								
								Vector3 pos = new Vector3(dir * blockStartX + dir * j * marginX, blockStartY - i * marginY, 0f);
								
								block.SetBlock(pos, BlockType.Earth, i + 1);
								
								currentBlockList.Add (block);
							}
						} else{

							if(lastBlockCount <= 3){
								
								BlockObject block = GetBlock();
								block.SetState(ObjectState.Active);
								
								block.number = (i*7+1) * (j+1);
								
								Vector3 pos = new Vector3(dir * blockStartX + dir * j * marginX, blockStartY - i * marginY, 0f);
								
								block.SetBlock(pos, BlockType.Earth, i + 1);
								
								currentBlockList.Add (block);
							}
						}
						
					}

					dir *= -1f;
				}
			}	

		//다시 튜토리얼 하려는데 멈춘 곳이 처음이 아닌 경우
		} else {

			// With dir at -1 on entry for row 0, an odd startLine flips it once so each row keeps
			// the side it has in a full build, and the flips that follow bring dir back to -1
			// after row 9.
			if(startLine %2 != 0){

				dir *= -1f;
			}

			// The tutorial always fills rows up to 9, regardless of vert, as the first start does.
			for(int i=startLine; i<10 ; i++) {
				
				for(int j=0 ; j<7 ; j++){
					
					if(i != startLine){

						BlockObject block = GetBlock();
						block.SetState(ObjectState.Active);
						
						block.number = (i*7+1) * (j+1);
						
						Vector3 pos = new Vector3(dir * blockStartX + dir * j * marginX, blockStartY - i * marginY, 0f);
						
						int type = Util.Rand(0, 2);
						
						block.SetBlock(pos, (BlockType)type, i + 1);
						
						currentBlockList.Add (block);

					} else {

						// When (lastBlockCount - 4) is a multiple of 7 the skip is 0 and the start
						// row is full.
						if(j < skipInStartLine){
							continue;
						}
						
						BlockObject block = GetBlock();
						block.SetState(ObjectState.Active);
						
						block.number = (i*7+1) * (j+1);
						
						Vector3 pos = new Vector3(dir * blockStartX + dir * j * marginX, blockStartY - i * marginY, 0f);
						
						int type = Util.Rand(0, 2);
						
						block.SetBlock(pos, (BlockType)type, i + 1);
						
						currentBlockList.Add (block);
					}
				}
				
				dir *= -1f;
				
			}
		}
	}

    /// <summary>
    /// Builds rows 0 to vert - 1, with row 0 starting at position 3. currentVert is left unchanged,
    /// so NextBlockLine continues at row vert as long as Awake or Clear set it.
    /// </summary>
    public void SetBlock()
    {
        isFirstLine = true;

        for(int i=0 ; i<vert ; i++)
        {
            for(int j=0 ; j<7 ; j++)
            {
                if(isFirstLine && j < 3)
                {
                    continue;
                }

                BlockObject block = GetBlock();
                block.SetState(ObjectState.Active);

                block.number = (i*7+1) * (j+1);

                Vector3 pos = new Vector3(dir * blockStartX + dir * j * marginX, blockStartY - i * marginY, 0f);

                //블럭 종류
                int type = 0;

                // The chance of the wider bound (Length - 2 = 3) grows with the stage: stage 5
                // gives 0.35, and from stage 15 the threshold is above 1.
                if(Util.RandFloat(0f, 1f) < GameManager.stage*0.07f)
                {
                    type = Util.Rand(0, BlockType.GetNames(typeof(BlockType)).Length-2);
                }
                else
                {
                    type = Util.Rand(0, BlockType.GetNames(typeof(BlockType)).Length-3);
                }

                block.SetBlock(pos, (BlockType)type, i + 1);

                currentBlockList.Add (block);
            }

            dir *= -1f;
            isFirstLine = false;
        }
    }
    
    /// <summary>
    /// Appends a full row at currentVert, then flips dir and advances currentVert. The wider type
    /// bound is chosen with chance stage * 0.1: 0.5 at stage 5, and a threshold of 1 from stage 10.
    /// </summary>
    public void NextBlockLine()
    {
        for(int j=0 ; j<7 ; j++)
        {
            //첫줄 아닐때마다 block set
            BlockObject block = GetBlock();
            block.SetState(ObjectState.Active);

            block.number = (currentVert*7+1) * (j+1);

            Vector3 pos = new Vector3(dir * blockStartX + dir * j * marginX, blockStartY - currentVert * marginY, 0f);
            
            int type = 0;

            if(Util.RandFloat(0f, 1f) < GameManager.stage*0.1f)
            {
                type = Util.Rand(0, BlockType.GetNames(typeof(BlockType)).Length-2);
            }
            else
            {
                type = Util.Rand(0, BlockType.GetNames(typeof(BlockType)).Length-3);
            }

            block.SetBlock(pos, (BlockType)type, currentVert + 1);

            currentBlockList.Add (block);
        }

        dir *= -1f;
        currentVert++;
    }


	/// <summary>
	/// Returns the first Inactive block in pool order, or instantiates and pools a new one when
	/// none is free. The state is left unchanged, so callers set Active at once; otherwise the next
	/// call returns the same block.
	/// </summary>
	public BlockObject GetBlock()
	{
		BlockObject ret = null;
		
		for(int i=0 ; i<blockObjects.Count ; i++)
		{
			if(blockObjects[i].currentState == ObjectState.Inactive)
			{
				ret = blockObjects[i];
				break;
			}
		}
		
		if(ret == null)
		{
			GameObject obj = Instantiate(blockGameObject, new Vector3(999f, 999f, 999f), Quaternion.identity) as GameObject;
			obj.name = "new block";
			obj.transform.parent = cachedTransform;
			
			BlockObject newBlock = obj.GetComponent<BlockObject>();
			blockObjects.Add(newBlock);

			ret = newBlock;
		}
		
		return ret;
    }

    /// <summary>
    /// Deactivates every active pooled block and resets dir to -1 and currentVert to vert, the
    /// values the layout methods expect on entry.
    /// </summary>
    public void Clear()
    {
        for(int i=0 ; i<blockObjects.Count ; i++)
        {
            if(blockObjects[i].currentState == ObjectState.Active)
            {
                blockObjects[i].SetState(ObjectState.Inactive);
            }
        }

        dir = -1f;

        currentVert = vert;
    }

    /// <summary>
    /// Declaration order fixes the numbers the random bounds refer to: five names, so Length - 3 =
    /// 2 and Length - 2 = 3.
    /// </summary>
    public enum BlockType { Earth, Wood, Mineral, Hurdle, DeadHurdle };
    public enum HurdleType { Slow, Weak };
}
