/*
 * Lobby scene hooks. On show it plays the signal sound only when arriving from the title, and
 * drops to the low frame rate. It then refreshes the selected tile icon and the select-button
 * notice, and shows the banner ad. Hiding the scene takes the banner down again.
 */
using UnityEngine;

public class SceneLobby : SceneClass
{
	public override void OnSceneShow()
	{
		base.OnSceneShow();

		if (SceneControlManager.Instance.oldSceneType == SceneType.Title)
			SoundManager.Instance.PlaySFX("mcpt_signal");

		Application.targetFrameRate = GlobalSetting.LOW_FPS;

		//노트 아이콘 갱신
		LobbyManager.Instance.SetSelectedTileIcon();

		//Select My Note의 알림 갱신
		LobbyManager.Instance.SetSelectButtonNotice();

		//배너 광고 띄우기
		AdMobManager.Instance.ShowBannerAd();
	}

	public override void OnSceneHide()
	{
		//배너 광고 보이지 않게
		AdMobManager.Instance.HideBannerAd();
	}
}
