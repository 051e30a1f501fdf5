/*
 * Keeps one house instance per stage at houseSite and switches which one is shown. MakeHouse picks
 * either a fresh instance from housePrefabs or a kept one, makes it currentHouse and parents it
 * under houseSite. It hands floor setup to BuildFloor, which saves game data while the house is
 * below its top floor. PlayBuild forwards the build animation.
 */
using UnityEngine;

public class HouseManager : ObjectBase 
{
    public static HouseManager Instance;

	public int CurrentStage;
    public Transform houseSite;

    public HouseObject[] housePrefabs;
    /// <summary>
    /// Indexed by stage - 1, one slot per prefab, so stage must lie between 1 and
    /// housePrefabs.Length.
    /// </summary>
    private HouseObject[] houseInstance;
    public HouseObject currentHouse;

    private int m_currentStage;
    private int m_currentFloor = 0;

    void Awake()
    {
        Instance = this;
        houseInstance = new HouseObject[housePrefabs.Length];
    }

    public void MakeHouse(int stage, int floor, bool isReset=false)
    {
        m_currentStage = stage;
        m_currentFloor = floor;

        // Stage 1 reset hides the house shown, if any; a fresh house at floor 0 is made and the
        // floor reset.
        if (stage == 1 && isReset == true)
        {
                if (currentHouse != null)
                {
                    currentHouse.cachedGameObject.SetActive(false);
                }
                // A stage 1 house kept from an earlier build is destroyed before the new one is
                // made.
                if (houseInstance[stage - 1] != null) Destroy(houseInstance[stage - 1].cachedGameObject);
                houseInstance[stage - 1] = Instantiate(housePrefabs[stage - 1], houseSite.position, Quaternion.identity) as HouseObject;
                currentHouse = houseInstance[stage - 1];
                BuildFloor(0);
                GameManager.Instance.SetFloor(0);
        }
        else
        {
            if (currentHouse != null)
            {
                currentHouse.cachedGameObject.SetActive(false);
                // Floor 0 means a new build, so a fresh instance replaces any kept one for this
                // stage, which is destroyed.
                if (m_currentFloor == 0)
                {
                    if (houseInstance[stage - 1] != null) Destroy(houseInstance[stage - 1].cachedGameObject);
                    houseInstance[stage - 1] = Instantiate(housePrefabs[stage - 1], houseSite.position, Quaternion.identity) as HouseObject;
                    currentHouse = houseInstance[stage - 1];
                }
                else if (houseInstance[stage - 1] != null)
                {
                    // A non-zero floor reactivates the kept house, and BuildFloor below resets its
                    // floors to the requested count.
                    houseInstance[stage - 1].cachedGameObject.SetActive(true);
                    currentHouse = houseInstance[stage - 1];
                    currentHouse.cachedGameObject.SetActive(true);
                }
                else
                {
                    houseInstance[stage - 1] = Instantiate(housePrefabs[stage - 1], houseSite.position, Quaternion.identity) as HouseObject;
                    currentHouse = houseInstance[stage - 1];
                }
            }
            else
            {
                // With no house shown yet, a new instance is made whatever the floor.
                houseInstance[stage - 1] = Instantiate(housePrefabs[stage - 1], houseSite.position, Quaternion.identity) as HouseObject;
                currentHouse = houseInstance[stage - 1];
            }
            BuildFloor(m_currentFloor);
        }

        // Runs in every branch; each one leaves a currentHouse.
        currentHouse.transform.parent = houseSite;
    }

    public void BuildFloor(int floor)
    {
        currentHouse.SetFloor(floor);
        // Reaching MaxFloor skips the save and hides the tutorial's dig pointer instead.
        if (floor < currentHouse.MaxFloor)
        {
            GameManager.Instance.SaveData();
        }
        else{
            Tutorial.Instance.digPointer.gameObject.SetActive(false);
        }
    }

    public void PlayBuild(int floor)
    {
        currentHouse.PlayBuildFloor(floor); 
    }
}
