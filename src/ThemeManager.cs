/*
 * Holds the per-theme sprite sets and drives theme-dependent background effects. Awake creates a
 * ten-object cloud pool and groups the per-theme block and monster arrays into lists whose
 * positions act as theme indices. It publishes the static Instance last, so Instance is null
 * before that Awake. Set derives the theme from the stage number, resets pooled effects and the
 * house menu, and picks the sun sprite. Outside the lava theme on capable devices, it also starts
 * a coroutine that keeps spawning clouds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThemeManager : ObjectBase {

    /// <summary>
    /// Each element is a whole theme's sprite array, and its index is the position of the Add call
    /// in Awake, so reordering those calls changes which array a theme index returns.
    /// </summary>
    public List<Sprite[]> soilBlock = new List<Sprite[]>();
    public List<Sprite[]> woodBlock = new List<Sprite[]>();
    public List<Sprite[]> mineralBlock = new List<Sprite[]>();
    public List<Sprite[]> monster = new List<Sprite[]>();

    public Sprite[] SunSprite;
    public Sprite[] ForestMonster;
    public Sprite[] DesertMonster;
    public Sprite[] IceMonster;
    public Sprite[] LavaMonster;
    public Sprite[] SphinxMonster;
    public Sprite[] ColosseumMonster;
    public Sprite[] OperaHouseMonster;
    public Sprite[] EiffelTowerMonster;
    public Sprite[] MerlionMonster;
    public Sprite[] StatueOfLibertyMonster;
    public Sprite[] StarwarsMonster;

    public Sprite[] ForestSoilBlock;
    public Sprite[] ForestWoodBlock;
    public Sprite[] ForestMineralBlock;
  
    public Sprite[] DesertSoilBlock;
    public Sprite[] DesertWoodBlock;
    public Sprite[] DesertMineralBlock;
  
    public Sprite[] IceSoilBlock;
    public Sprite[] IceWoodBlock;
    public Sprite[] IceMineralBlock;
  
    public Sprite[] LavaSoilBlock;
    public Sprite[] LavaWoodBlock;
    public Sprite[] LavaMineralBlock;
  
    public Sprite[] SphinxSoilBlock;
    public Sprite[] SphinxWoodBlock;
    public Sprite[] SphinxMineralBlock;
  
    public Sprite[] ColosseumSoilBlock;
    public Sprite[] ColosseumWoodBlock;
    public Sprite[] ColosseumMineralBlock;
  
    public Sprite[] OperaHouseSoilBlock;
    public Sprite[] OperaHouseWoodBlock;
    public Sprite[] OperaHouseMineralBlock;
  
    public Sprite[] MerlionSoilBlock;
    public Sprite[] MerlionWoodBlock;
    public Sprite[] MerlionMineralBlock;
  
    public Sprite[] StarwarsSoilBlock;
    public Sprite[] StarwarsWoodBlock;
    public Sprite[] StarwarsMineralBlock;

    public Sprite[] GroundBlock;
    public Sprite[] SideBlock;
    public Sprite[] BackBlock;
    public Sprite[] TeasureBox;

    public Sprite[] BackgroundGroundImage;

    /// <summary>
    /// Assigned at the end of Awake and null until then; a second ThemeManager's Awake would
    /// replace it.
    /// </summary>
    private static ThemeManager m_instance;
    public static ThemeManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    public Transform backgroundTransform;

    void Awake()
    {
        ObjectPool.CreatePool(Resources.Load< GameObject >("Prefabs/@Cloud"), 10, "@Cloud");


        soilBlock.Add(ForestSoilBlock);
        soilBlock.Add(DesertSoilBlock);
        soilBlock.Add(IceSoilBlock);
        soilBlock.Add(LavaSoilBlock);
        soilBlock.Add(SphinxSoilBlock);
        soilBlock.Add(ColosseumSoilBlock);
        soilBlock.Add(OperaHouseSoilBlock);
        soilBlock.Add(ColosseumSoilBlock);
        soilBlock.Add(MerlionSoilBlock);
        soilBlock.Add(OperaHouseSoilBlock);
        soilBlock.Add(StarwarsSoilBlock);
    
        woodBlock.Add(ForestWoodBlock);
        woodBlock.Add(DesertWoodBlock);
        woodBlock.Add(IceWoodBlock);
        woodBlock.Add(LavaWoodBlock);
        woodBlock.Add(SphinxWoodBlock);
        woodBlock.Add(ColosseumWoodBlock);
        woodBlock.Add(OperaHouseWoodBlock);
        woodBlock.Add(ColosseumWoodBlock);
        woodBlock.Add(MerlionWoodBlock);
        woodBlock.Add(OperaHouseWoodBlock);
        woodBlock.Add(StarwarsWoodBlock);
    
        mineralBlock.Add(ForestMineralBlock);
        mineralBlock.Add(DesertMineralBlock);
        mineralBlock.Add(IceMineralBlock);
        mineralBlock.Add(LavaMineralBlock);
        mineralBlock.Add(SphinxMineralBlock);
        mineralBlock.Add(ColosseumMineralBlock);
        mineralBlock.Add(OperaHouseMineralBlock);
        mineralBlock.Add(ColosseumMineralBlock);
        mineralBlock.Add(MerlionMineralBlock);
        mineralBlock.Add(OperaHouseMineralBlock);
        mineralBlock.Add(StarwarsMineralBlock);

        monster.Add(ForestMonster);
        monster.Add(DesertMonster);
        monster.Add(IceMonster);
        monster.Add(LavaMonster);
        monster.Add(SphinxMonster);
        monster.Add(ColosseumMonster);
        monster.Add(OperaHouseMonster);
        monster.Add(EiffelTowerMonster);
        monster.Add(MerlionMonster);
        monster.Add(StatueOfLibertyMonster);
        monster.Add(StarwarsMonster);
        m_instance = this;
    }

    public SpriteRenderer Sun;

    void OnEnable()
    {
        // Stages are numbered from 1 and themes from 0, so stage 3 maps to theme value 2.
        BackgroundManager.CurrentTheme = (BackgroundSprites.Theme)(GameManager.stage - 1);
    }
    public void Set()
    {
        int theme = GameManager.stage - 1;
        BackgroundManager.CurrentTheme = (BackgroundSprites.Theme)theme;
       
        // Stops any cloudUpdate left from an earlier Set, so repeated calls never run two spawners
        // at once.
        StopAllCoroutines();

		UIHouseMenu.Instance.SetDisableBlock();

        // Removes existing clouds and coin effects before new clouds are spawned.
        ObjectPool.Clear("@Cloud");
        ObjectPool.Clear("@BonusCoinEffect");
        AudioManager.Instance.fadeBGM(0.7f);
        
        if (BackgroundManager.CurrentTheme != BackgroundSprites.Theme.lava && GameManager.Instance.isLowEndDevice == false)
        {
            StartCoroutine("cloudUpdate");
        }
        // The sun sprite uses the same zero-based index, so SunSprite needs an entry for every
        // stage that calls Set.
        Sun.sprite = SunSprite[theme];
    }
    IEnumerator cloudUpdate()
    {
        float spawnDelay = 0f;

        // One cloud appears at once at x 3.5–6.5 and y 1–3.72 and is given the current theme
        // through setCloud.
        ObjectPool.Spawn("@Cloud", new Vector2(Random.Range(3.5f, 6.5f), Random.Range(1f, 3.72f)), backgroundTransform).GetComponent<Cloud>().setCloud((int)BackgroundManager.CurrentTheme);

        while (true)
        {
            // Random.Range with integer arguments excludes the upper bound, so the delay is a
            // whole 6, 7, 8 or 9 seconds.
            spawnDelay = Random.Range(6, 10);
            yield return new WaitForSeconds(spawnDelay);
            ObjectPool.Spawn("@Cloud", new Vector2(Random.Range(3.5f, 6.5f), Random.Range(1f, 3.72f)), backgroundTransform).GetComponent<Cloud>().setCloud((int)BackgroundManager.CurrentTheme);
        }
    }
}
