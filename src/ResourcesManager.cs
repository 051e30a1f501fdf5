/*
 * Creates the object pools on Awake, with the pool keys matching the names later passed to
 * ObjectPool.Spawn. Pools for the bonus coin, cloud and block-change effects are skipped on
 * low-end devices.
 */
using UnityEngine;

public class ResourcesManager : Singleton<ResourcesManager>
{
	private void Awake()
	{
		if (!GameManager.Instance.isLowEndDevice)
		{
			ObjectPool.CreatePool(Resources.Load<GameObject>("Prefabs/@BonusCoinEffect"), 20, "@BonusCoinEffect");
			ObjectPool.CreatePool(Resources.Load<GameObject>("Prefabs/@MainCloud"), 10, "@MainCloud");
			ObjectPool.CreatePool(Resources.Load<GameObject>("Prefabs/@StageScrollCloud"), 10, "@StageScrollCloud");
			ObjectPool.CreatePool(Resources.Load<GameObject>("Prefabs/fx_change_block"), 10, "fx_change_block");
		}
		// The crystal and gold effect pools are created on every device.
		ObjectPool.CreatePool(Resources.Load<GameObject>("Prefabs/@CrystalEffect"), 5, "@CrystalEffect");
		ObjectPool.CreatePool(Resources.Load<GameObject>("Prefabs/@GoldEffect"), 20, "@GoldEffect");
	}
}
