/*
 * Base for panels. Each panel adds itself to uiManager's open list on Start and removes itself on
 * destroy. A panel with showUIHeidScene also joins HeidScene_UI, sets GameManager.isUIShow, which
 * scene click handlers check, and hides the current scene. The last such panel to close clears the
 * flag and shows the scene again.
 */
using UnityEngine;

/// <summary>
/// 界面的基类
/// 打开时记进 uiManager 的已打开界面；showUIHeidScene 的界面打开期间隐藏当前楼层和猫（GameManager.isUIShow），
/// 这类界面全部关闭后再显示出来。
/// </summary>
public class uiPanelBase : MonoBehaviour
{
    public bool showUIHeidScene;

    public virtual void Start()
    {
        uiManager.instance.cur_open_UI.Add(gameObject);
        if (showUIHeidScene)
        {
            uiManager.instance.HeidScene_UI.Add(gameObject);
            GameManager.isUIShow = true;
            Map_xinshoucun_Manager.instance.getCurScene().heidScene();
        }
    }

    public virtual void OnDestroy()
    {
        // Does nothing when either manager instance is already null.
        if (uiManager.instance == null || Map_xinshoucun_Manager.instance == null) return;
        uiManager.instance.cur_open_UI.Remove(gameObject);
        // Remove returns true only for panels that hid the scene, so closing an ordinary panel
        // never shows the scene again.
        if (uiManager.instance.HeidScene_UI.Remove(gameObject) && uiManager.instance.HeidScene_UI.Count == 0)
        {
            GameManager.isUIShow = false;
            Map_xinshoucun_Manager.instance.getCurScene().showHeidScene();
        }
    }
}
