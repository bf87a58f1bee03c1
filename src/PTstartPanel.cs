/*
 * Level-select screen for the jigsaw game. Each level button carries its index. A level whose
 * PlayerPrefs key "PTGame_" plus index holds 1 opens a confirm dialog (seleOBJ); any other level
 * starts at once through pTPanel.StartGame, and this panel hides itself. PTPanel calls pass on
 * completion to set that flag.
 */
using UnityEngine;
using DG.Tweening;

public class PTstartPanel : MonoBehaviour
{
    public Transform[] levels;
    public PTPanel pTPanel;
    public Transform seleOBJ;
    public Transform goBtn;
    public Transform cancelBtn;
    public Transform exitBtn;
    int curIndex = 0;

    /// <summary>
    /// Runs on every enable, so the handlers are registered again each time the panel reappears.
    /// </summary>
    void OnEnable()
    {
        EventInterface.AddOnEvent(goBtn, BtnClick);
        EventInterface.AddOnEvent(cancelBtn, BtnClick);
        EventInterface.AddOnEvent(exitBtn, BtnClick);
        for (int i = 0; i < levels.Length; i++)
        {
            Transform go = levels[i];
            EventInterface.AddOnEvent(go, Click, "ButtononClick", new object[] { i });


            // Levels flagged as passed swap their "no" marker for the "yes" marker.
            if (PlayerPrefs.GetInt("PTGame_" + (i), 0) == 1)
            {
                go.Find("no").gameObject.SetActive(false);
                go.Find("yes").gameObject.SetActive(true);
            }
        }
    }

    void BtnClick(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        if (tr == goBtn)
        {
            // Starts the level index chosen earlier by Click.
            pTPanel.StartGame(curIndex);
            gameObject.SetActive(false);
        }
        else if (tr == cancelBtn)
        {
            seleOBJ.gameObject.SetActive(false);
        }
        else if (tr == exitBtn)
        {
            // Destroys the parent object, not only this panel.
            GameObject.Destroy(transform.parent.gameObject);
        }
    }

    void Click(Transform go, object[] args)
    {
        audioManager.GetInstance().PlayButtonClick();
        // The index was bound as the event argument when the handler was registered in OnEnable.
        curIndex = (int)args[0];
        if (PlayerPrefs.GetInt("PTGame_" + (curIndex), 0) == 1)
        {
            seleOBJ.gameObject.SetActive(true);
        }
        else
        {
            pTPanel.StartGame(curIndex);
            gameObject.SetActive(false);
        }
    }

    public void pass(int i)
    {
        // Stored per level index; OnEnable and Click read it back with a default of 0.
        PlayerPrefs.SetInt("PTGame_" + (i), 1);
    }

    void Update()
    {

    }
}
