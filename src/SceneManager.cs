/*
 * Builds and drives one floor scene for the player's pet. initScene loads the scene object,
 * fetches the player avatar and places the pet through changeScene. Start reads sceneIndex,
 * sceneOBJ and avatar, so initScene must run before it. Start then finds the floor's text child,
 * activates the light object for a sleeping pet on floor 4, and schedules the floor's dirt when
 * enough time has passed. The show, hide and initCatPos methods toggle or reset the scene and the
 * pet's object.
 */
using UnityEngine;
/// <summary>
/// 场景管理类
/// </summary>
public class SceneManager : SceneManagerBase
{
    /// <summary>
    /// 当前场景的OBJ
    /// </summary>
    public GameObject sceneOBJ;

    /// <summary>
    /// Stays null on floor 4, so SetActiveSeleEffect does nothing there.
    /// </summary>
    GameObject selpEffectOBJ;
    Avatar avatar;
    AI aI;
    int sceneIndex;

    public override void Start()
    {
        base.Start();

        //第六个场景的字体元素在球下面
        if (sceneIndex == 6)
        {
            // Floor 6 keeps the text child under 球; the other floors keep it directly under the
            // scene root.
            selpEffectOBJ = sceneOBJ.transform.Find("球/selp").gameObject;

        }
        else
        {
            //如果是四楼的话不需要，
            if (sceneIndex != 4)
            {
                selpEffectOBJ = sceneOBJ.transform.Find("selp").gameObject;
            }
        }

        //如果是四楼并且 猫是睡着的开灯
        if (avatar.sleeping && sceneIndex == 4)
        {
            CloseOpenLight(true);
        }

        aI = avatar.OBJ.GetComponent<AI>();
        #region 播放垃圾
        // Per-floor record in avatar.sceneDataList, indexed from 0, so floor n uses index n - 1.
        var sd = new SCENEDATA();
        bool has = false;
        foreach (var item in avatar.sceneDataList)
        {
            if (item.index == sceneIndex - 1)
            {
                sd = item;
                has = true;
                break;
            }
        }
        // A first visit creates the record stamped with the current time and saves it, so dirt can
        // appear only after GameData.UpDataDirtyTime has passed.
        if (!has)
        {
            sd.index = sceneIndex - 1;
            sd.lastDirtyTime = WTime.GetInstance().curTime;
            avatar.sceneDataList.Add(sd);
            avatar.writeToDB();
        }
        print(sd.lastDirtyTime);
        print(WTime.GetInstance().curTime);
        print(WTime.GetInstance().curTime - sd.lastDirtyTime);
        // Dirt is spawned only when the time since the last spawn is greater than
        // GameData.UpDataDirtyTime.
        if (WTime.GetInstance().curTime - sd.lastDirtyTime >
            GameData.UpDataDirtyTime)
        {
            // Spawning waits 0.1 seconds. The callback then restamps sd and saves, and skips the
            // spawn if the floor has no 垃圾 child.
            timerManager.GetInstance().addTimer(0.1f, (timerID, userData) =>
            {
                var lajiM = sceneOBJ.transform.Find("垃圾");
                if (lajiM != null)
                {
                    lajiM.GetComponent<allLajiManager>().initAll();
                }
                sd.lastDirtyTime = WTime.GetInstance().curTime;
                avatar.writeToDB();
            });
        }
        #endregion
    }

    /// <summary>
    /// 显示场景
    /// </summary>
    public void showHeidScene()
    {
        sceneOBJ.gameObject.SetActive(true);
        avatar.OBJ.gameObject.SetActive(true);
        avatar.OBJ.GetComponent<AI>().reStartAnim();
    }
    /// <summary>
    /// 隐藏场景
    /// </summary>
    public void heidScene()
    {
        sceneOBJ.gameObject.SetActive(false);
        avatar.OBJ.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示第N楼，给Map调用
    /// </summary>
    /// <param name="index"></param>
    public GameObject initScene(int index)
    {
        // The index is stored before changeScene so that Start can read it.
        sceneIndex = index;
        //创建场景
        sceneOBJ = Util.Load("scene/scene" + index);
        //avatar实体
        avatar = (Avatar)GameManager.entityManager.Player;
        changeScene(true);
        return sceneOBJ;
    }
    /// <summary>
    /// 显示/不显示 包含字体 的场景子元素
    /// </summary>
    /// <param name="b"></param>
    public void SetActiveSeleEffect(bool b)
    {
        if (selpEffectOBJ != null)
        {
            Util.SetActive(selpEffectOBJ, b);
        }
    }
    /// <summary>
    /// 移动场景的时候判断猫的状态
    /// </summary>
    /// <param name="fristIn"></param>
    public void changeScene(bool fristIn = false)
    {
        // Creates the avatar object if it is not in the world yet. A sleeping pet is parked off to
        // the side at x 1000 and hidden. An awake pet has its operation reset, is placed at the
        // standing spot and has its AI restarted.
        if (!avatar.inWord)
        {
            print("开始创建猫");
            avatar.RenderOBJ();
            print("创建猫成功");
        }
        if (aI == null)
        {
            aI = avatar.OBJ.GetComponent<AI>();
        }
        if (avatar.sleeping)
        {
            avatar.OBJ.transform.SetParent(sceneOBJ.transform, false);
            avatar.OBJ.transform.localPosition = new Vector3(1000, 0, 0);
            if (fristIn)
            {
                // On the first entry the hide is delayed by 0.2 seconds instead of done at once.
                timerManager.GetInstance().addTimer(0.2f, (timerID, userData) => avatar.OBJ.SetActive(false));
            }
            else
            {
                avatar.OBJ.SetActive(false);
            }

        }
        else
        {
            aI.curOPName = OPName.无;
            avatar.OBJ.GetComponent<OPContral>().changeOP(OPName.无);
            avatar.OBJ.transform.SetParent(sceneOBJ.transform, false);
            avatar.OBJ.transform.localPosition = new Vector3(0, -1.688129f, -3.4f);
            avatar.OBJ.SetActive(true);
            aI.initPosition();
            aI.doLogic();
        }
    }

    /// <summary>
    /// 初始化猫的位置，当从背包中点击猫咪进家的时候调用
    /// </summary>
    public void initCatPos()
    {
        // Only a pet in the middle of an operation is first returned to its origin by dragCat.
        if(aI.curOPName != OPName.无)
        avatar.OBJ.GetComponent<dragCat>().initCatToOrige();
        aI.curOPName = OPName.无;
        avatar.OBJ.GetComponent<OPContral>().changeOP(OPName.无);
        avatar.OBJ.transform.SetParent(sceneOBJ.transform, false);
        avatar.OBJ.transform.localPosition = new Vector3(0, -1.688129f, -3.4f);
        avatar.OBJ.SetActive(true);
        // Also activates the pet object's second child.
        avatar.OBJ.transform.GetChild(1).gameObject.SetActive(true);
        aI.initPosition();
        aI.doLogic();
    }

    internal void CloseOpenLight(bool b)
    {
        // A floor without a closeOP child is left unchanged.
        var light = sceneOBJ.transform.Find("closeOP");
        if (light == null) return;
        light.gameObject.SetActive(b);
    }
}
