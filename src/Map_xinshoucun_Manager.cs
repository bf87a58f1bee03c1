/*
 * Owns the floor SceneManagers, which are built lazily on first visit and stored by floor number.
 * changeScene hides the current floor, records the new number in GameManager.Cur_scene, then
 * builds or reactivates that floor and can slide it in. The other methods act on whichever floor
 * Cur_scene names.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 新手村地图：1到6楼，每层一个 SceneManager（预制体 scene/scene楼层），猫跟着当前楼层走
/// </summary>
public class Map_xinshoucun_Manager : MonoBehaviour
{
    public static Map_xinshoucun_Manager instance;

    SceneManager[] scenes = new SceneManager[GameManager.max_scene + 1];

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 创建第 i 楼，猫放进去
    /// </summary>
    public void initScene(int i)
    {
        scenes[i] = new GameObject("SceneManager" + i).AddComponent<SceneManager>();
        scenes[i].transform.SetParent(transform);
        scenes[i].initScene(i);
    }

    public SceneManager getCurScene()
    {
        return scenes[GameManager.Cur_scene];
    }

    /// <summary>
    /// 去第 scene 楼；dir 1 从左边滑进来，2 从右边，0 直接显示
    /// </summary>
    public void changeScene(int scene, int dir = 0)
    {
        // An out-of-range floor is ignored, and the current floor stays shown.
        if (scene < 1 || scene > GameManager.max_scene)
        {
            return;
        }
        if (getCurScene() != null)
        {
            getCurScene().heidScene();
        }
        GameManager.Cur_scene = scene;
        if (scenes[scene] == null)
        {
            initScene(scene);
        }
        else
        {
            // A revisited floor is reactivated before its changeScene runs.
            scenes[scene].sceneOBJ.SetActive(true);
            scenes[scene].changeScene();
        }
        if (dir != 0)
        {
            Transform tr = scenes[scene].sceneOBJ.transform;
            // dir 1 starts the floor at x -10 and any other nonzero dir starts it at +10; it then
            // tweens to 0 in 0.3 s.
            tr.localPosition = new Vector3(dir == 1 ? -10 : 10, tr.localPosition.y, tr.localPosition.z);
            tr.DOLocalMoveX(0, 0.3f);
        }
    }

    /// <summary>
    /// 去6楼，到火箭那里
    /// </summary>
    public void MoveToOil()
    {
        if (GameManager.Cur_scene != 6)
        {
            changeScene(6);
        }
        // Sends OnMouseUp to the rocket as if it were tapped; this path must exist on floor 6.
        getCurScene().sceneOBJ.transform.Find("球/星球/火箭").SendMessage("OnMouseUp");
    }

    /// <summary>
    /// 猫回到当前楼层的原位；睡着的猫照换楼层时那样藏起来（界面关闭会先把她显示出来，所以延时隐藏）
    /// </summary>
    public void initCatToOrige()
    {
        if (((Avatar)GameManager.entityManager.Player).sleeping)
        {
            getCurScene().changeScene(true);
            return;
        }
        getCurScene().initCatPos();
    }

    public void CloseOpenLight(bool b)
    {
        getCurScene().CloseOpenLight(b);
    }
}
