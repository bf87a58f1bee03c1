/*
 * A fly in the swat mini game. Each tap shows a random hit effect, and the fly dies after hp taps,
 * adding hp to the score. If its DOTweenPath finishes first, the game ends through the panel's
 * Over. Both paths do nothing once pcyPanel.isOver is set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 拍苍蝇小游戏的苍蝇：沿自己的 DOTweenPath 飞，
/// 拍够 hp 下就死掉并加分，飞到终点（吃到东西）游戏结束
/// </summary>
public class cys : MonoBehaviour, IPointerDownHandler
{
    public paichangqingPanel pcyPanel;
    //要拍几下才死，也是死后加的分；大于1的是大苍蝇
    public int hp = 1;
    int hit;

    void Awake()
    {
        // Finishing the path means the fly reached the food, so Eat is called.
        GetComponent<DOTweenPath>().onComplete.AddListener(Eat);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (pcyPanel.isOver) return;
        hit++;
        GameObject[] atk = { pcyPanel.atkTx1, pcyPanel.atkTx2, pcyPanel.atkTx3 };
        // Random.Range with ints excludes 3, so the index is 0 to 2.
        ShowTx(atk[Random.Range(0, 3)]);
        // For example, with hp 3 the first two taps only show effects, and the third adds 3 points
        // and removes the fly.
        if (hit < hp) return;
        pcyPanel.AddScore(hp);
        pcyPanel.UpdateText();
        ShowTx(hp > 1 ? pcyPanel.dcyDie : pcyPanel.cyDie);
        Destroy(gameObject);
    }

    //飞完了路径：苍蝇吃到了东西
    void Eat()
    {
        if (pcyPanel.isOver) return;
        ShowTx(hp > 1 ? pcyPanel.dcyEat : pcyPanel.cyEat);
        pcyPanel.Over();
    }

    //在苍蝇的位置放一个特效，一秒后消失
    void ShowTx(GameObject tx)
    {
        GameObject go = Instantiate(tx, pcyPanel.cyRoot);
        go.transform.position = transform.position;
        go.SetActive(true);
        // The effect grows to scale 1 over one second and is destroyed when the tween is killed at
        // completion.
        go.transform.DOScale(1, 1).OnKill(() => Destroy(go));
    }
}
