/*
 * Hurdle with no behaviour beyond ObjectBase; HurdleManager pools and toggles it.
 */
using UnityEngine;

public class HurdleObject : ObjectBase 
{

}
