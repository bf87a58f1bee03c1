/*
 * A fridge or drink cabinet. Clicking it shows the open door and asks uiManager for the eat or
 * drink panel, and closeDo shuts the door again.
 */
using UnityEngine;

/// <summary>
/// 柜子（冰箱、饮料柜）：点一下开门，打开吃的或喝的界面；closeDo 关门
/// </summary>
public class guiziContrl : MonoBehaviour
{
    public bool isDrink;
    /// <summary>
    /// 开着的门
    /// </summary>
    public GameObject open;

    void OnMouseUp()
    {
        // Clicks are ignored while a panel covers the scene.
        if (GameManager.isUIShow)
        {
            return;
        }
        open.SetActive(true);
        if (isDrink)
        {
            // Passes itself so the panel side can call closeDo later.
            uiManager.instance.showDrinkPanel(this);
        }
        else
        {
            uiManager.instance.showEatPanel(this);
        }
    }

    public void closeDo()
    {
        open.SetActive(false);
    }
}
