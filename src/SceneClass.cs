/*
 * Base for scene root behaviours: Awake ensures the shared first-load objects exist and registers
 * this scene and its SceneType with SceneControlManager; OnSceneShow runs the overridable
 * currency-layer hook.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SceneClass : MonoBehaviour
{
    /// <summary>
    /// Static, so it persists across scenes; it is set only when an existing FirstLoadObject is
    /// found, which happens on the Awake after the prefab was instantiated.
    /// </summary>
    private static bool isLoadedFirstObject = false;

    public SceneType sceneType;

    public virtual void Awake()
    {
        this.LoadFirstObject();
        SceneControlManager.Instance.currentScene = this;
        SceneControlManager.Instance.currentSceneType = this.sceneType;
    }

    public virtual void Start()
    {

    }

    public virtual void OnSceneHide()
    {

    }

    public virtual void OnSceneShow()
    {
        this.SetCurrencyLayer();
    }

    protected void LoadFirstObject()
    {
        if (isLoadedFirstObject)
        {
            return;
        }

        var firstObject = FindObjectOfType(typeof(FirstLoadObject)) as FirstLoadObject;
        if (firstObject != null)
        {
            isLoadedFirstObject = true;
            return;
        }

        Instantiate(Resources.Load<GameObject>("Prefabs/FirstLoadObjects"));
    }

    public virtual void SetCurrencyLayer()
    {
        UIManager.Instance.SetJewelCurrencyLayer(false);
    }
}
