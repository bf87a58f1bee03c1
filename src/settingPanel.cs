/*
 * Settings panel whose two buttons share one handler: the language button opens the language panel
 * next to it, and the close button destroys the panel.
 */
using UnityEngine;

/// <summary>
/// 设置界面：打开选语言界面，关闭
/// </summary>
public class settingPanel : MonoBehaviour
{
    public Transform closeBtn, languageBtn;

    void Awake()
    {
        EventInterface.AddOnEvent(closeBtn, click);
        EventInterface.AddOnEvent(languageBtn, click);
    }

    void click(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        if (tr == languageBtn)
        {
            // Loads under the parent so the language panel is a sibling and not destroyed with
            // this one.
            Util.Load("panel/SeleLanguePanel", transform.parent);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
