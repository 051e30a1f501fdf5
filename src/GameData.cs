/*
 * Two serializable records of saved player progress: currency, break counters, speeds, stage data,
 * characters, tutorial and purchase flags. GameData2 carries the same kinds of fields, mostly
 * widened from int to double. It adds coin-saving level and timing, collect-quest counters, and
 * pet ownership with a selected pet index.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class GameData
{
	public int dayData;
	public int coinData;
	public int crystalData;

	public int savingCoin;
	public double saveCoinLimitData;

	public int breakBlock;
	public int breakLine;
	public int breakMonster;
	public int breakBox;
	
	public float changeSpeedData;
	public int moveSpeedData;
	
	/// <summary>
	/// Arrays with an initializer get these fixed lengths on construction. unlockedStages has no
	/// initializer and stays null until assigned.
	/// </summary>
	public int[] stageBonusData = new int[3];	
	
	public int currentStageData;
	public bool[] unlockedStages;
	
	/// <summary>
	/// Sized for three characters at construction.
	/// </summary>
	public CharacterInfo[] characterData = new CharacterInfo[3];

	//-- Tutorial
	public int tutCount;
    //-- Fever
    public int feverCount;
    //-- Dig
    public int digCount;

    //-- Tutorial in HomeScene
    public bool realEnd;

	// AdRemove IAP
	public bool isAdRemoved;
	/// <summary>
	/// Set alongside isAdRemoved as a purchase flag stored with the save.
	/// </summary>
	public bool isDoubleCoin;

    //-- Stat Level
    public int[] stageFloorLevel = new int[4];

	//-- Coorperation
	public int[] blockCounts = new int[4];
}

[System.Serializable]
public class GameData2
{
    public double dayData;
    public double coinData;
    public double crystalData;

    public double savingCoin;
    public double saveCoinLimitData;
    public double saveCoinLevel;
    public long startGameTime;
    public long[] saveCoinTime;
    public bool isNewVersion;

    public double breakBlock;
    public double breakLine;
    public double breakMonster;
    public double breakBox;
	
    public float changeSpeedData;
    public double moveSpeedData;
	
    public CharacterInfo[] characterData = new CharacterInfo[3];

    public double[] stageBonusData = new double[3];

    public double currentStageData;
    public bool[] unlockedStages;
	
    //-- Tutorial
    public double tutCount;
    //-- Fever
    public double feverCount;
    //-- Dig
    public double digCount;

	//-- Collect Quest
	public int collectCount;
	/// <summary>
	/// Kept next to collectCount as the running total for the collect quest.
	/// </summary>
	public int collectTotalCount;
	
    //-- Tutorial in HomeScene
    public bool realEnd;

    // AdRemove IAP
    public bool isAdRemoved;
    public bool isDoubleCoin;

    /// <summary>
    /// pet and saveCoinTime have no initializer, so they are null until assigned. idxPet is
    /// presumably read as an index into pet, so it should stay within that array's length.
    /// </summary>
    public bool[] pet;
    public int idxPet;
	
    //-- Stat Level
    public double[] stageFloorLevel = new double[4];

    //-- Coorperation
    public double[] blockCounts = new double[4];
}
