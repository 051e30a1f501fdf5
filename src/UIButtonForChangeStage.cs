/*
 * Stage map button that acts on release in the UI play type, when the menu allows clicks. It
 * selects an unlocked stage or otherwise shows a dialog with text.
 */
using UnityEngine;

public class UIButtonForChangeStage : UIButton
{
	public int stage = 1;
	/// <summary>
	/// False shows the MAP_UNKOWN text instead of checking unlocks.
	/// </summary>
	public bool released = true;
	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);
		if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI && StageMenuScroll.isCanClick && !press) {
			if(!released){
				IngameUIManager.Instance.StopCoroutine("MapDialogEnable");
				// Stopping before starting restarts the dialog coroutine so only one copy runs.
				IngameUIManager.Instance.StartCoroutine("MapDialogEnable");
				IngameUIManager.Instance.mapDialogText.text = I18NTexts.Get("MAP_UNKOWN");
			}else if(stage == 1 || GameManager.unlockedStages[stage - 2]){
				IngameUIManager.Instance.SelectStage(stage);
			}else{
				IngameUIManager.Instance.StopCoroutine("MapDialogEnable");
				IngameUIManager.Instance.StartCoroutine("MapDialogEnable");
				// Font size is 16 for German, 18 for Turkish and 20 otherwise.
				switch(SettingsManager.LanguageType){
					case I18NLanguage.German:
						IngameUIManager.Instance.mapDialogText.fontSize = 16; 
					break;
					case I18NLanguage.Turkish:
						IngameUIManager.Instance.mapDialogText.fontSize = 18; 
					break;
					default:
						IngameUIManager.Instance.mapDialogText.fontSize = 20; 
					break;
				}
				// The last two stages show only the MAP_UNLOCKED text. Earlier ones add a reward
				// line from text id 349 + stage (352 for stage 3), with line breaks turned into
				// spaces.
				if(stage >= GameManager.maxStages - 1){
					IngameUIManager.Instance.mapDialogText.text = I18NTexts.Get("MAP_UNLOCKED") ;
				}else{
					IngameUIManager.Instance.mapDialogText.text = I18NTexts.Get("MAP_UNLOCKED") + "\n" + I18NTexts.Get("MAP_REWARD") + I18NTexts.Get(349 + stage).Replace('\n', ' ');
				}
			}
		}
	}
}
