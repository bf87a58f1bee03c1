/*
 * Bootstraps the game from Awake. It sets the static instance, creates the time, timer, ad and
 * audio singletons and the entity manager, loads the cameras, both canvases and the floor map, and
 * then shows floor 1. After that, other code goes through the statics to open panels under the
 * stored canvas, give experience and place the toy mouse; the player is saved on quit.
 */
using System;
using UnityEngine;

/// <summary>
/// 游戏管理类，游戏从这里开始
/// 创建实体管理（账户和玩家）、时间、计时器、声音、UI（Canvas、Canvas-EffectUI）、摄像机和楼层地图，
/// 并负责打开商店、升级、解锁、小游戏等界面。
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public static EntityManager entityManager;
    /// <summary>
    /// 当前楼层（1..max_scene），楼层地图切换时设置
    /// </summary>
    public static int Cur_scene;
    /// <summary>
    /// Floors are numbered 1..6, and the map's floor array has max_scene + 1 slots so that floor
    /// numbers index it directly.
    /// </summary>
    public const int max_scene = 6;
    /// <summary>
    /// 有隐藏场景的界面打开着
    /// </summary>
    public static bool isUIShow;

    /// <summary>
    /// 关掉商店时刷新打开着的吃喝界面
    /// </summary>
    public static eatPanel cur_opBase { get { return eatPanel.instance; } }

    public static string CurLanguage
    {
        // With no saved choice this returns "Chinese", the name of SystemLanguage.Chinese.
        get { return PlayerPrefs.GetString("CurLanguage", SystemLanguage.Chinese.ToString()); }
        set { PlayerPrefs.SetString("CurLanguage", value); }
    }

    /// <summary>
    /// 新手引导中（还没点过新手界面）
    /// </summary>
    public bool isNewPlayerTip { get { return PlayerPrefs.GetInt("isOldPlayer", 0) == 0; } }
    /// <summary>
    /// 正在坐火箭
    /// </summary>
    public bool ishuojian;
    public payManager payManager = new payManager();

    Transform canvas;
    GameObject mouse;

    public static GameManager GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        isUIShow = false;
        // Floor 0 is never built, so the first changeScene(1) finds no current floor to hide.
        Cur_scene = 0;
        WTime.GetInstance();
        timerManager.GetInstance();
        GetInstance<ADManager>.Instance();
        audioManager.GetInstance().PlayMainMuisc();
        // The entity manager is set before any prefab loads, so loaded components that read
        // GameManager.entityManager find the player.
        entityManager = new EntityManager();

        Util.Load("Main Camera-UI");
        Util.Load("Main Camera-cat");
        Util.Load("Canvas-EffectUI");
        canvas = Util.Load("Canvas").transform;
        Util.Load("scene/Map_xinshoucun_Manager");
        // ui_right.instance is read after the Canvas load and linked to the map before floor 1 is
        // built.
        ui_right.instance.map = Map_xinshoucun_Manager.instance;
        Map_xinshoucun_Manager.instance.changeScene(1);
    }

    void OnApplicationQuit()
    {
        entityManager.Player.writeToDB();
    }

    public void PlayeAudioEffect(string name, bool loop = false)
    {
        audioManager.GetInstance().PlaySoundEffect("music/eff/" + name, loop);
    }

    /// <summary>
    /// 打开商店（已打开就切页）并显示指定页，显示后回调 onShow
    /// </summary>
    public void showStore(storeShowEnum showEnum, Transform parent = null, Action onShow = null)
    {
        // An existing store is reused, and in that case parent is ignored; onShow runs right after
        // the page is selected.
        storePanelGold store = storePanelGold.instance;
        if (store == null)
        {
            store = Util.Load("store/storePanelGold", parent != null ? parent : canvas).GetComponent<storePanelGold>();
        }
        store.setCurSele(showEnum);
        if (onShow != null)
        {
            onShow();
        }
    }

    public void showUnLockDecItemPanel(decorateitemData item, Action puySuccessCB)
    {
        // Each of these panel calls loads a fresh instance under the canvas, so two calls give two
        // panels.
        Util.Load("panel/UnLockdecorateItemPanel", canvas).GetComponent<UnLockdecorateItemPanel>().setCurSele(item, puySuccessCB);
    }

    /// <summary>
    /// 获得新物品的提示，type 0 家具，1 服装
    /// </summary>
    public void ShowNewGet(string id, int type)
    {
        Util.Load("panel/GetNewItemPanel", canvas).GetComponent<GetNewItemPanel>().show(id, type);
    }

    public void showlevelUpPanel()
    {
        Util.Load("panel/levelUpPanel", canvas);
    }

    public void showlevelUpShowPanel(int level)
    {
        Util.Load("panel/levelUpShowPanel", canvas).GetComponent<levelUpShowPanel>().show(level);
    }

    public void levelShowPanel()
    {
        Util.Load("panel/levelShowPanel", canvas);
    }

    public void showMiNiGamePanel()
    {
        Util.Load("panel/MiNiGamePanel", canvas);
    }

    public void loadMiNiGame(string path, Transform parent)
    {
        Util.Load(path, parent);
    }

    /// <summary>
    /// The exp setter fires Avatar_valueChange_exp with the old value, and no upper limit is
    /// applied here.
    /// </summary>
    public void AddPlayerExp(int exp)
    {
        ((Avatar)entityManager.Player).exp += exp;
    }

    /// <summary>
    /// 猫闲着的时候在她所在的楼层放一只玩具老鼠（每层一只）
    /// </summary>
    public void PutMouse()
    {
        Transform floor = Map_xinshoucun_Manager.instance.getCurScene().sceneOBJ.transform;
        // One mouse serves all floors. It is made on the first call, left in place when it is
        // already on this floor, and otherwise moved.
        if (mouse == null)
        {
            mouse = Util.Load("scene/mouse");
        }
        else if (mouse.transform.parent == floor)
        {
            return;
        }
        mouse.transform.SetParent(floor, false);
        // Only x is random, within -2.6..2.6, and the position is relative to the floor.
        mouse.transform.localPosition = new Vector3(UnityEngine.Random.Range(-2.6f, 2.6f), -1.688129f, -3.4f);
    }
}
