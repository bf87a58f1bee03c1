/*
 * Wires the main buttons to one click handler, opens the eat and drink panels for a chosen
 * cupboard, and chooses at start between the new-player panel and the full main UI. Clicks are
 * ignored during the new-player tip or while the pet is in the 拉屎 operation. The isOldPlayer
 * preference, set by OldPlayerInit, decides that choice on later launches.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// UI管理类
/// 主要是背包，商店，设置按钮的触发函数管理
/// 主要是UI的显示管理
/// </summary>
public class uiManager : MonoBehaviour
{
    public Transform inventoryBtn;
    public Transform storeBtn;
    public Transform settingBtn;
    public Transform WordBtn;
    public Transform gameBtn;
    public Transform oilBtn;
    public Transform newPlayerPanel;
    public guiziContrl curOPGuizi;
    /// <summary>
    /// Set in Start; code that reads it earlier gets null.
    /// </summary>
    public static uiManager instance; 

    public GameObject curOPOBJ;
    AI aI;
    public List<GameObject> cur_open_UI = new List<GameObject>();
    public List<GameObject> HeidScene_UI = new List<GameObject>();
    
    void Start()
    {
        instance = this;
        EventInterface.AddOnEvent(inventoryBtn, click);
        EventInterface.AddOnEvent(storeBtn, click);
        EventInterface.AddOnEvent(settingBtn, click);
        EventInterface.AddOnEvent(WordBtn, click);
        EventInterface.AddOnEvent(gameBtn, click);
        EventInterface.AddOnEvent(oilBtn, click);
        initUI();
    }
    public void showBtnAnim()
    {
        Util.DoBtnAnim(storeBtn, 0.15f);
        Util.DoBtnAnim(settingBtn, 0.15f);
        Util.DoBtnAnim(WordBtn, 0.15f);
        Util.DoBtnAnim(gameBtn, 0.15f);
        Util.DoBtnAnim(oilBtn, 0.15f);
    }

    /// <summary>
    /// 每次打开二级界面都会调用改函数，动画展示
    /// </summary>
    void OnEnable()
    {
        showBtnAnim();
    }

    /// <summary>
    /// 按钮相关函数
    /// </summary>
    void click(Transform tr)
    {
        if (GameManager.GetInstance().isNewPlayerTip){return;}
        // The pet's AI is looked up on the first click and then reused.
        if (aI == null)
        { aI = GameManager.entityManager.Player.OBJ.GetComponent<AI>(); }
        if (aI.curOPName == OPName.拉屎) { return; }
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        Util.DoBtnAnim(tr, 0.15f);
        if (tr == storeBtn)
        {
            GameManager.GetInstance().showStore(storeShowEnum.decorate);
            QianDao.instance.HideGouWuCheHongDianDian();

        }
        else if (tr == settingBtn)
        {
            Util.Load("panel/settingPanel", transform);
        }
        else if (tr == WordBtn)
        {
            Map_xinshoucun_Manager.instance.changeScene(6);
        }
        else if(gameBtn == tr)
        {

            Util.Load("panel/MiNiGamePanel", transform);

         
        }
        else if (oilBtn == tr && aI.mainState.ToString() == "Idel")
        {
            // The oil button works only while the AI main state is Idel. It moves to floor 6,
            // starts MoveToOil and sets QianDao's jc1isok flag 0.1 seconds later.
            Invoke("HAHAHAHA", 0.1f);
            Map_xinshoucun_Manager.instance.changeScene(6);
            Map_xinshoucun_Manager.instance.MoveToOil();
        }
    }

    void HAHAHAHA()
    {
        QianDao.instance.jc1isok = true ;
    }

    public void showEatPanel(guiziContrl gz)
    {
        curOPGuizi = gz;
        // Refreshes the pet's placement in the current scene, then loads the panel under
        // Canvas/Root_op. curOPGuizi is kept so that heidOpenGuizi can close that cupboard later.
        Map_xinshoucun_Manager.instance.getCurScene().changeScene();
        curOPOBJ = Util.Load("panel/eatPanel", GameObject.Find("Canvas/Root_op").transform);
    }

    public void showDrinkPanel(guiziContrl gz)
    {
        curOPGuizi = gz;
        Map_xinshoucun_Manager.instance.getCurScene().changeScene();
        curOPOBJ = Util.Load("panel/drinkPanel", GameObject.Find("Canvas/Root_op").transform);
    }

    public void heidOpenGuizi()
    {
        if (curOPGuizi != null)
        {
            curOPGuizi.closeDo();
        }
    }

    public void initUI()
    {

        // GetInt returns 0 when the key is absent, so a first launch shows the new-player panel.
        if (PlayerPrefs.GetInt("isOldPlayer", 0) == 1) { OldPlayerInit(); } else
        { 
            print(123123);
            newPlayerPanel.gameObject.SetActive(true);
        }
    }

    public void OldPlayerInit()
    {
        // Sets both flags so that later launches skip the new-player flow, then shows the
        // right-side action buttons and the main buttons.
        PlayerPrefs.SetInt("isOldPlayer", 1); PlayerPrefs.SetInt("passNewPlayer", 1);
        newPlayerPanel.gameObject.SetActive(false);
        ui_right.instance.吃饭.gameObject.SetActive(true);
        ui_right.instance.玩耍.gameObject.SetActive(true);
        ui_right.instance.睡觉.gameObject.SetActive(true);
        ui_right.instance.左移动.gameObject.SetActive(true);
        ui_right.instance.右移动.gameObject.SetActive(true);
        storeBtn.gameObject.SetActive(true);
        settingBtn.gameObject.SetActive(true);
        WordBtn.gameObject.SetActive(true);
        gameBtn.gameObject.SetActive(true);
        newPlayerPanel.gameObject.SetActive(false);



    }

}
