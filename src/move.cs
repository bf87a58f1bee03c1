/*
 * Turns and walks the cat. moveToPosition sets a target and Update steps toward it along x only;
 * on arrival showIdle stops it and faces the camera. showMove only turns the cat and hands the
 * running to the AI's Run state.
 */
using UnityEngine;

/// <summary>
/// 猫的移动：沿 x 走到某处，在星球上原地走，面向摄像机
/// </summary>
public class move : MonoBehaviour
{
    /// <summary>
    /// Speed in world units per second.
    /// </summary>
    public float speed = 1.5f;
    Vector3 target;
    bool isMove;

    /// <summary>
    /// 停下
    /// </summary>
    public void init()
    {
        isMove = false;
    }

    public void moveToPosition(Vector3 pos)
    {
        target = pos;
        isMove = true;
        // Faces right when the target lies to the right, and left otherwise, including when the
        // target is level with the cat.
        face(pos.x > transform.position.x ? 1 : -1);
        GetComponent<AnimationCtrl>().showRun();
    }

    /// <summary>
    /// 在星球上向右（1）或左（-1）走
    /// </summary>
    public void showMove(int dir)
    {
        face(dir);
        GetComponent<AI>().changeMainState(MainState.Run);
    }

    /// <summary>
    /// 走到了：停下面向摄像机
    /// </summary>
    public void showIdle()
    {
        lookCamera();
        AI aI = GetComponent<AI>();
        // From Run the AI is returned to Idel; in any other state only the idle animation is
        // played.
        if (aI.mainState == MainState.Run)
        {
            aI.changeMainState(MainState.Idel);
        }
        else
        {
            GetComponent<AnimationCtrl>().showIdle();
        }
    }

    void face(int dir)
    {
        // A y rotation of ±90 turns the cat sideways; lookCamera's identity rotation turns it
        // back.
        transform.localRotation = Quaternion.Euler(0, 90 * dir, 0);
    }

    public void lookCamera()
    {
        transform.localRotation = Quaternion.identity;
    }

    void Update()
    {
        if (!isMove)
        {
            return;
        }
        Vector3 pos = transform.position;
        float step = speed * Time.deltaTime;
        // With speed 1.5 and a frame of 0.02 s the step is 0.03. Once the gap is 0.03 or less, the
        // cat snaps to the target x instead of overshooting.
        if (Mathf.Abs(target.x - pos.x) > step)
        {
            transform.position = new Vector3(pos.x + (target.x > pos.x ? step : -step), pos.y, pos.z);
            return;
        }
        // y and z are kept, so only x changes.
        transform.position = new Vector3(target.x, pos.y, pos.z);
        isMove = false;
        showIdle();
    }
}
