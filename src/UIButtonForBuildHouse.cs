/*
 * Opens the house menu from the home screen when no build is in progress. During the tutorial,
 * before the first floor is built, it shows a house hint first.
 */
using UnityEngine;

public class UIButtonForBuildHouse : UIButton {

	public override void OnPress (bool press, Vector2 startPos)
	{
		// base.OnPress runs only inside this gate, so outside Home or during a build the press is
		// not forwarded at all.
		if (GameManager.Instance.currentPlayType == GameManager.PlayType.Home && !IngameUIManager.isBuilding) {
			base.OnPress(press, startPos);
			if (press)
			{
				UIHouseMenu.Instance.SetDisableBlock();
				if(Tutorial.Instance.isPlay&&!Tutorial.Instance.isFirstBuiltFloor&&!Tutorial.Instance.isBuildLock){
					Tutorial.Instance.OpenHouseInfo();
				}
				if (!Tutorial.Instance.isPlay || !Tutorial.Instance.isBuildLock) {
					// No menu opens once the top floor is reached.
					if (GameManager.currentFloor < GameManager.maxFloors) {
						IngameUIManager.Instance.OpenHouseMenu ();
						// The build flag is set only outside the tutorial.
						if (!Tutorial.Instance.isPlay) {
							IngameUIManager.Instance.isBuildHouse = true;
						}
					}
				}
			}
		}
	}
}
