/*
 * Moves the player cat along x by spinning a ball, qiu. A tap on a Water-layer collider tagged
 * qiang sets posTr's x to a signed offset and picks a spin direction. Update then spins qiu around
 * that direction until isArave finds posTr's x within 0.1 of zero. LateUpdate decides what counts
 * as a tap, and click filters out UI and the "湖面" collider. In OPName.沉睡 the ball spins without
 * the walk animation, and MainState.UP cancels the run.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class runQiu : MonoBehaviour {

    public static runQiu instance;

    private bool isClick;

    public Transform qiu;
    public Transform posTr;


    private bool isRun;
    /// <summary>
    /// Press length in seconds. A release after the pointer moved counts as a drag only when the
    /// press lasted longer than this.
    /// </summary>
    private float clickTime = 0.5f;

    private Vector3 dir;
    private Avatar avatar;
    private move _move;
    private AI aI;

    private bool inLake;

    /// <summary>
    /// Pointer position at the press. Vector3.zero means no press is recorded, so a new start
    /// position is taken only after a release resets it.
    /// </summary>
    public Vector3 oldMousePos = Vector3.zero;

    private Vector3 ClickPos;
    private float curClickTime = 0;

    // Use this for initialization
    void Start () {

        instance = this;
        avatar = (Avatar)GameManager.entityManager.Player;
        _move = avatar.OBJ.GetComponent<move>();
        avatar.OBJ.GetComponent<dragCat>().DragOver += drageOver;
        aI = avatar.OBJ.GetComponent<AI>();
    }
    private void OnDestroy()
    {
        avatar.OBJ.GetComponent<dragCat>().DragOver -= drageOver;
    }
    #region 猫进入场景的动画

    public void inSceneAnim(System.Action action) {

        // OnKill fires when the 0.3 s grow to scale 1.5 ends or is killed. The callback runs
        // first, then the parent shrinks back to scale 1 over 0.1 s.
        transform.parent.DOScale(1.5f, 0.3f).OnKill(()=>
        {

            action?.Invoke();
            transform.parent.DOScale(1f, 0.1f);
        });
    }
    #endregion

    void drageOver() {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // All hits within 100 units are checked, so the lake collider counts even when other
        // colliders lie in front of it.
        RaycastHit[] hit = Physics.RaycastAll(ray, 100);
        if (hit.Length > 0)
        {
            for (int i = 0; i < hit.Length; i++)
            {
                print(hit[i].collider.name);
                if (hit[i].collider.name == "湖面")
                {
                    clickLake();
                    initCatPos();
                    return;
                }
            }
        }
    }

    void initCatPos() {
        // The cat slides to world x 0 in 0.1 s, then turns to face the camera.
        avatar.OBJ.transform.DOMoveX(0, 0.1f).OnKill(_move.lookCamera);
    }
    void OnEnable()
    {
        isRun = false;
        posTr.position = new Vector3(0,0,0);

        _move?.showIdle();
    }

    public void stop() {
        isRun = false;
        posTr.position = new Vector3(0, 0, 0);
    }

    void Update()
    {
        if (isRun)
        {
            // While sleeping, the ball spins at the full rate with no need-based scaling and stops
            // without calling showIdle.
            if (aI.curOPName == OPName.沉睡)
            {
                qiu.Rotate(dir, 10 * Time.deltaTime, Space.World);
                if (isArave())
                {
                    isRun = false;
                    return;
                }
                return;
            }
            else if(aI.mainState==MainState.UP)
            {
                isRun = false;
                posTr.position = new Vector3(0, 0, 0);
                return;
            }
            
            float speed = 1;
            // Only the first need, at index 0, matters. If it is 饥饿, 睡觉 or 要拉屎, the spin halves
            // from 10 to 5 degrees per second.
            if (aI.allNeeds.Count > 0)
            {
                if (aI.allNeeds[0] == Needs.饥饿 || aI.allNeeds[0] == Needs.睡觉 || aI.allNeeds[0] == Needs.要拉屎)
                {
                    speed = 0.5f;
                }
            }
            qiu.Rotate(dir, 10 * Time.deltaTime* speed, Space.World);
            if (isArave())
            {
                isRun = false;
                _move.showIdle();
            }

        }
    }
    bool isInTheCenter()
    {
        if (Mathf.Abs(avatar.OBJ.transform.localPosition.x)<0.1f)
        {
            return true;
        }
        return false;
    }
    void LateUpdate()
    {
        // curClickTime counts seconds since the last press, and a press resets it to 0.
        curClickTime += Time.deltaTime;
        if (Input.GetMouseButtonDown(0)) {
            curClickTime = 0;
            if (oldMousePos == Vector3.zero)
            {
                oldMousePos = Input.mousePosition;
            }
        }
        // While MainState.UP, a press younger than clickTime is pushed past it, so any pointer
        // movement before release counts as a drag whatever its length.
        if (curClickTime < clickTime && aI.mainState == MainState.UP)
        {
            curClickTime += 100;
        }
        if (Input.GetMouseButtonUp(0))
        {
            // A release is a drag only if the pointer moved and the press lasted longer than
            // clickTime. A 0.3 s swipe or a long still press still counts as a click.
            if (Input.mousePosition != oldMousePos && curClickTime > clickTime)
            {
                isClick = false;
            }
            else
            {
                isClick = true;
            }
            if (isClick)
            {
                print("点击了");
                isClick = false;
                click();
            }
            oldMousePos = Vector3.zero;
            curClickTime = 0;
        }   
    }
    //检测猫是否到位
    bool isArave() {
        // Arrival means posTr's x lies strictly between -0.1 and 0.1; y and z are ignored.
        if (posTr.position.x < 0.1f )
        {
            if (posTr.position.x > -0.1f)
            {
                return true;
            }
        }

        return false;
    }

    IEnumerator OnMouseDown111()
    {
        if (oldMousePos == Vector3.zero)
        {
            oldMousePos = Input.mousePosition;
        }
        while (Input.GetMouseButton(0))
        {
            if (Input.mousePosition != oldMousePos)
            {
                isClick = false;
            }
            else
            {
                isClick = true;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    void OnMouseUp1111()
    {
        if (isClick)
        {
            print("点击了");
            isClick = false;
            click();
        }
        oldMousePos = Vector3.zero;
    }


    private void clickLake() {

    }

    private void click() {

        // Taps are ignored while a UI is open or the pointer is over a GUI element.
        if (GameManager.isUIShow)
        {
            return;
        }
        if (Util.CheckGuiRaycastObjects())
        {
            return;
        }
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit[] hit = Physics.RaycastAll(ray, 100);
        if (hit.Length>0)
        {
            for (int i = 0; i < hit.Length; i++)
            {
                print(hit[i].collider.name);
                if (hit[i].collider.name == "湖面")
                {
                    // inLake works as a one-second cooldown that the timer clears, so repeated
                    // lake taps inside that second are dropped. Any lake hit still ends click
                    // without moving the cat.
                    if (!inLake)
                    {
                        clickLake();
                        inLake = true;
                        timerManager.GetInstance().addTimer(1, (int timerID, object userData) =>
                        {
                            inLake = false;
                        });
                    }
                    return;
                }
            }
        }

        // The mask holds only the Water layer's bit, and the hit must also carry the tag qiang to
        // move the cat.
        int layerMask = 1 << LayerMask.NameToLayer("Water"); //固定写法，只检测 Water 层
        Ray ray2 = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit Hited; //射线投射返回的信息
        bool isCollider = Physics.Raycast(ray2, out Hited, 500, layerMask);
        if (isCollider && Hited.collider.tag== "qiang")
        {

            print(Hited);
            if (aI.curOPName==OPName.沉睡)
            {
                // While sleeping, posTr takes the hit's world x directly rather than the offset
                // from the cat, and no walk animation starts.
                posTr.position = new Vector3(Hited.point.x, 0, 0);
                if (posTr.position.x > 0)
                {
                    dir = Vector3.forward;
                }
                else
                {
                    dir = Vector3.back;
                }
                if (isArave())
                {
                }
                else
                {
                    isRun = true;
                }
                return;
            }
                ClickPos = Hited.point;
            judgeMove();
        }
    }

    private void judgeMove() {
        // posTr's x is the signed distance to travel. A tap at x 2.5 with the cat at 1.0 gives
        // 1.5, so dir becomes Vector3.forward and moveDir becomes 1.
        posTr.position = new Vector3(ClickPos.x - _move.transform.position.x, 0, 0);
        if (isArave())
        {
        }
        else
        {
            isRun = true;
            int moveDir;
            if (posTr.position.x > 0)
            {
                dir = Vector3.forward;
                moveDir = 1;
            }
            else
            {
                dir = Vector3.back;
                moveDir = -1;
            }
           Vector3 movePOs =new Vector3(ClickPos.x,_move.transform.position.y, _move.transform.position.z);
            _move.showMove(moveDir);
        }
    }
}
