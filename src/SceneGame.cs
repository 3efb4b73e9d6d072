/*
 * Raises the frame rate to GlobalSetting.FPS when the game scene shows, and hides the jewel
 * currency layer.
 */
using UnityEngine;

public class SceneGame : SceneClass
{
	public override void OnSceneShow()
	{
		base.OnSceneShow();
		Application.targetFrameRate = GlobalSetting.FPS;
	}

	public override void SetCurrencyLayer() { UIManager.Instance.HideJewelCurrencyLayer(); }
}
