/*
 * A serializable stat bundle holding a character's equipment type, power, stamina and speed, with
 * numeric values defaulting to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterInfo
{
    public EquipmentType type;
    public float power =1;
    public float currentStamina =1;
    public float stamina = 1;
    public float speed=1;

    public CharacterInfo()
    {
    }

    public enum EquipmentType
    {
        Shovel,
        Axe,
        Pickax,
    }
}
