/*
 * A draggable piece for the same puzzle. Pressing it makes it follow the pointer and tells
 * xiaochuPanel its type. On mouse release it either snaps home, when the panel's nowIndex is 9999,
 * or calls DownItem to place it. Init picks a random type, shows its sprite child after a short
 * tween delay and asks the panel whether the game is over.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class xiaochuItem : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
    /// <summary>
    /// Home position captured in Start; Hide and Back return the piece here.
    /// </summary>
    public Vector3 startpos;
    public bool isTarget;
    public List<int> itemIndexs;
    public int iType;
    public xiaochuPanel xcPanel;
    public Camera cam;
    public Text cst;
    public int tColor = 1;
    
    // Start is called before the first frame update
    void Start()
    {
        if (cam == null)
        {
            // Prefers the camera on the object named "Main Camera-UI", falling back to Camera.main
            // when that object carries no Camera.
            cam = GameObject.Find("Main Camera-UI").GetComponent<Camera>();
            if (cam == null)
            {
                cam = Camera.main;
            }
        }
        startpos = this.transform.position;
        Hide();
    }

    // Update is called once per frame
    void Update()
    {
        if (isTarget)
        {
            // Converts the screen pointer to world space but keeps startpos.z, so the piece stays
            // on its original depth plane.
            Vector3 v3 = cam.ScreenToWorldPoint(Input.mousePosition);
            this.transform.position = new Vector3(v3.x, v3.y , startpos.z);
            cst.text = xcPanel.nowIndex.ToString();
            if (Input.GetMouseButtonUp(0))
            {
                print("Up");
                // 9999 is set by a grid cell's pointer exit and means the pointer is over no cell.
                if (xcPanel.nowIndex==9999)
                {
                    isTarget = false;
                    Hide();
                }
                else 
                {
                    isTarget = false;
                    print("down");
                    xcPanel.DownItem();
                }
                
                // Both outcomes clear the selected type and the panel's highlight.
                xcPanel.nowItemType = 0;
                xcPanel.HideItemShadow();
            }
        }
        else
        {
            // While not dragged, the piece is snapped to its home every frame.
            Hide();
        }
    }
    public void Init() 
    {
        // The int overload excludes 16, giving 1 to 15, one per sprite child; 15 activates child
        // 14.
        iType = Random.Range(1, 16);
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(false);
        transform.GetChild(3).gameObject.SetActive(false);
        transform.GetChild(4).gameObject.SetActive(false);
        transform.GetChild(5).gameObject.SetActive(false);
        transform.GetChild(6).gameObject.SetActive(false);
        transform.GetChild(7).gameObject.SetActive(false);
        transform.GetChild(8).gameObject.SetActive(false);
        transform.GetChild(9).gameObject.SetActive(false);
        transform.GetChild(10).gameObject.SetActive(false);
        transform.GetChild(11).gameObject.SetActive(false);
        transform.GetChild(12).gameObject.SetActive(false);
        transform.GetChild(13).gameObject.SetActive(false);
        transform.GetChild(14).gameObject.SetActive(false);
        // The 0.1 s tween on timeGo acts as a delay: the new sprite appears and the game-over
        // check runs only when it completes.
        xcPanel.timeGo.transform.DOMoveX(1, 0.1f).OnComplete( delegate {
            transform.GetChild(iType-1).gameObject.SetActive(true);

            if (xcPanel.CheckDie()) {
                xcPanel.Over();
            }
        });
        Hide();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        print(this.transform.name + "Down");
        transform.DOScale(0.85f,0.1f);
        isTarget = true;
        xcPanel.nowItemType = iType;
        xcPanel.selectXCItem = this;
        xcPanel.b1 = true;
        // Stops the piece catching raycasts while dragged, so the grid cells beneath receive the
        // pointer enter, exit and up events.
        GetComponent<Image>().raycastTarget = false;
    }
    public void Back()
    {
        print("Show");
        isTarget = false;
        // Back animates home over 0.1 s, while Hide below does the same instantly with
        // zero-duration tweens.
        transform.DOMove(startpos, 0.1f);
        transform.DOScale(0.7f, 0.1f);
        GetComponent<Image>().raycastTarget = true;
    }
    public void Hide() 
    {
        print("Hide");
        isTarget = false;
        transform.DOMove(startpos, 0);
        transform.DOScale(0.7f, 0);
        GetComponent<Image>().raycastTarget = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        
    }
}
