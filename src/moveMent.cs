/*
 * Floor click handler that sends the idle or wandering cat walking to the clicked x. Clicks during
 * a drag, behind a panel, or in any other cat state are ignored.
 */
using UnityEngine;

/// <summary>
/// 楼层地板（地板碰撞）：点地板让闲着的猫走过去；拖猫时不算点地板
/// </summary>
public class moveMent : MonoBehaviour
{
    bool drag;

    public void init()
    {
        drag = false;
    }

    public void isDrage(bool b)
    {
        drag = b;
    }

    void OnMouseUp()
    {
        AI aI = GameManager.entityManager.Player.OBJ.GetComponent<AI>();
        // The drag flag is set from outside through isDrage so that releasing a dragged cat over
        // the floor doesn't also count as a floor click.
        if (drag || GameManager.isUIShow || (aI.mainState != MainState.Idel && aI.mainState != MainState.WanderAbout))
        {
            return;
        }
        // Only x is taken from the mouse; the cat's own y and z are kept.
        float x = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
        aI.changeMainState(MainState.Run);
        aI.GetComponent<move>().moveToPosition(new Vector3(x, aI.transform.position.y, aI.transform.position.z));
    }
}
