/*
 * Listens for ZpWorking from Awake until OnDestroy. Each call adds a rotation tween on top of the
 * current angle, and the chosen slot is reported only once that tween completes.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 转盘本身：收到 ZpWorking 就转，随机停在一格奖品上，转完发 ZpWorkEnd（奖品下标）
/// </summary>
public class zhuanpan : MonoBehaviour
{
    //奖品格数，和 zhuanpanPanel.allGeft 一一对应
    public int count = 8;
    //转几圈再停
    public int turns = 5;
    public float time = 4;

    void Awake()
    {
        KBEngine.Event.registerOut("ZpWorking", this, "ZpWorking");
    }

    void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }

    public void ZpWorking()
    {
        int index = Random.Range(0, count);
        //第 index 格转到指针（正上方）下
        float angle = (360 - index * 360f / count - transform.eulerAngles.z + 720) % 360;
        transform.DORotate(new Vector3(0, 0, angle + turns * 360), time, RotateMode.WorldAxisAdd).SetEase(Ease.InOutSine).OnComplete(() =>
        {
            KBEngine.Event.fireOut("ZpWorkEnd", index + string.Empty);
        });
    }
}
