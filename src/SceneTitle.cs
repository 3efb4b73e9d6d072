/*
 * Title scene that starts its hand-off to the lobby from Awake instead of the usual startup. A
 * coroutine waits, preloads the first objects, and registers this scene and its type as current on
 * SceneControlManager. It then requests the asynchronous lobby load with the title fade and sends
 * the launch app event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneTitle : SceneClass
{
    //================================================================================
    //Unity Event
    //================================================================================

    public override void Awake()
	{
        //각 씬의 Awake는 다른 씬의 Start가 끝나고 나서 호출되므로
        //Awake함수 내에서 로드 완료 후 씬을 전환하는 코루틴을 실행시킨다.
        StartCoroutine(LoadLobbyScene());
    }

	public override void OnSceneShow()
    {
        base.OnSceneShow();
	}

    IEnumerator LoadLobbyScene()
	{
		// Keeps the title on screen for 1.5 seconds before any loading begins.
		yield return new WaitForSeconds(1.5f);

		LoadFirstObject();

		//이전에는 로딩화면이나 로딩씬이 나오지 않도록 하기 위하여 Async를 해제시켜놨었다.
		//LobbyScene에는 이 대기 시간이 없기 때문에, Loader에서 Scene로드 완료를 대기하다가 늦게 보내는것이 됨.
		//이를 해결하기 위해 Title에서 현재 씬을 Title로 세팅해둔 후, Loader에서 GameLoadEnd 리턴에 성공하면 씬을 바꿔주는 로직임.

		//하지만, 이로 인해 문제가 하나 있는데, LoadSceneAsync를 해도 Scene의 Instance(MonoSingleton)가 초기화 되지 않고 남아있게됨.
		//이를 방지하기 위하여 , LoadFirstObject로 미리 DataManager를 생성해 로드해두고, Instance를 계속 안 쓰게 만들어 남아있어도 문제가 없게 만듬.
		//하지만, 또다시 Scene객체는 남아있을것이므로 Title/Loader의 currentScene를 미리 설정해둠으로써, OnSceneInit부터 호출되도록.

		SceneControlManager.Instance.currentScene = this;
		SceneControlManager.Instance.currentSceneType = this.sceneType;

		// Two frames pass between registering this scene as current and requesting the lobby load.
		yield return null;
		yield return null;

		// The launch event is sent right after this call returns, not from inside the
		// scene-control code.
		SceneControlManager.Instance.LoadSceneAsync(SceneType.Lobby, LoadingType.Fade_Title);

        AppEventManager.Instance.SendAppEventByLaunch();
        PlayerDataManager.Instance.SetLastConnectTime();
    }

	public override void SetCurrencyLayer() { UIManager.Instance.HideJewelCurrencyLayer(); }
}
