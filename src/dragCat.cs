/*
 * Lets the player lift the cat with the mouse. Pressing stops its walk and puts the AI in UP, and
 * releasing from UP returns it to Idel and raises DragOver for listeners.
 */
using System;
using UnityEngine;

/// <summary>
/// 拖猫：按下提起（UP），松手放回空闲并发出 DragOver
/// </summary>
public class dragCat : MonoBehaviour
{
    public event Action DragOver;

    void Start()
    {
        init();
    }

    /// <summary>
    /// 猫换了楼层，拖拽绑定到这层的地板
    /// </summary>
    public void init()
    {
        GetComponent<catContrll>().changeBanding();
    }

    /// <summary>
    /// 结束操作时让猫停下并面向摄像机
    /// </summary>
    public void initCatToOrige()
    {
        GetComponent<move>().init();
        GetComponent<move>().lookCamera();
    }

    void OnMouseDown()
    {
        AI aI = GetComponent<AI>();
        // Presses are ignored while a panel covers the scene or while the cat is busy with an
        // operation.
        if (GameManager.isUIShow || aI.mainState == MainState.OP)
        {
            return;
        }
        // The walk is stopped first so move.Update doesn't keep moving the lifted cat.
        GetComponent<move>().init();
        aI.changeMainState(MainState.UP);
    }

    void OnMouseUp()
    {
        AI aI = GetComponent<AI>();
        // Only a release that ends a lift counts, so a mouse-up after a press that was ignored
        // does nothing.
        if (aI.mainState != MainState.UP)
        {
            return;
        }
        aI.changeMainState(MainState.Idel);
        if (DragOver != null)
        {
            DragOver();
        }
    }
}
