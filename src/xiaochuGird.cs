/*
 * One board cell of a drag-and-drop puzzle. It shows a piece by activating one child and tints its
 * background per type. It reports pointer movement to xiaochuPanel: entering or releasing over the
 * cell records its index and asks the panel to check the dragged item. Leaving schedules nowIndex
 * = 9999, the value xiaochuItem treats as a drop outside the board.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class xiaochuGird : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler, IPointerUpHandler
{
    public xiaochuPanel xcPanel;
    public int index;
    /// <summary>
    /// Type 0 hides every child and applies the empty-cell tint.
    /// </summary>
    public void Init()
    {
        ShowType();
        ShowShadow(0);
    }
    void Start()
    {
        
    }
    /// <summary>
    /// Only 0 to 5 are forwarded to ShowT; other values change nothing.
    /// </summary>
    public void ShowType(int i=0)
    {
        switch (i)
        {
            case 0:
                ShowT(0);
              break;
            case 1:
                ShowT(1);
                break;
            case 2:
                ShowT(2);
                break;
            case 3:
                ShowT(3);
                break;
            case 4:
                ShowT(4);
                break;
             case 5:
                ShowT(5);
                break;
            default:
                break;
        }
    }
    public void ShowT(int t) 
    {
        // Types are 1-based against 0-based children: type 3 shows child 2, while type 0 matches
        // no child, so all are hidden.
        for (int i=1;i <= transform.childCount;i++ ) 
        {
            if (t == i)
            {
                transform.GetChild(i-1).gameObject.SetActive(true);
            }
            else 
            {
                transform.GetChild(i-1).gameObject.SetActive(false);
            }
                
        }
    }
    public void ShowShadow(int t)
    {
        // Values outside 0 to 5 leave the colour unchanged.
        switch (t)
        {
            case 0:
                transform.GetComponent<Image>().color = new Color(0 , 0.5f ,0.6f , 0.5f);
                break;
            case 5:
                transform.GetComponent<Image>().color = new Color(0.91f, 0.5f, 0.55f,1);
                break;
            case 2:
                transform.GetComponent<Image>().color = new Color(0.9f , 0.91f ,0.50f,1);
                break;
            case 3:
                transform.GetComponent<Image>().color = new Color(0.42f , 1 , 1 ,1);
                    break;
            case 4:
                transform.GetComponent<Image>().color = new Color(0.40f, 1, 0.5f,1);
                break;
            case 1:
                transform.GetComponent<Image>().color = new Color(1, 0.6f, 1,1);
                break;
            default:
                break;
        }
    }
    public void OkAni()
    {
        ShowType();
        Util.DoBtnAnim(transform, 0.15f);
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        // nowIndex is set now and again when the 0.05 s timeGo tween completes, so a 9999 still
        // pending from the previous cell's exit can be overwritten.
        xcPanel.timeGo.transform.DOMoveX(0,0.05f).OnComplete( delegate {
            xcPanel.nowIndex = index;
        });
        xcPanel.b1 = true;
        print(this.transform.name+"Enter");
        xcPanel.nowIndex = index;
        xcPanel.CheckItem(index);
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        // The reset to 9999 is deferred by the same 0.05 s tween rather than applied at once.
        xcPanel.timeGo.transform.DOMoveX(0, 0.05f).OnComplete(delegate {
            xcPanel.nowIndex = 9999;
        });
        print(this.transform.name + "Exit");
        xcPanel.HideItemShadow();
        xcPanel.b1 = false;
    }

    /// <summary>
    /// Same reporting as pointer enter, without the deferred reassignment.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        xcPanel.b1 = true;
        print(this.transform.name + "Up");
        xcPanel.nowIndex = index;
        xcPanel.CheckItem(index);
    }
}
