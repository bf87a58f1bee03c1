/*
 * Lets the player drag the cat with the mouse on the plane z = onGroundZ and drop it onto
 * furniture tagged setobj or back on the floor. OnMouseDown runs as a coroutine: it disables the
 * CharacterController and follows the pointer each fixed step while the button is held, keeping
 * the grab offset. OnMouseUp casts backwards from the cat. A setobj hit reparents the cat under
 * that object's root child with the box collider on; otherwise the cat is clamped onto the floor
 * and the controller restored. changeBanding takes oldParent and moveMent from the current parent.
 */
using System.Collections;
using UnityEngine;

public class catContrll : MonoBehaviour
{


    /// <summary>
    /// Keeps the grab point, so the cat does not jump to centre on the pointer.
    /// </summary>
    private Vector3 m_Offset;                  //物体坐标和鼠标坐标的便宜值
    private Vector3 m_TargetScreenVec;
    private Vector3 oldPOs;

    public CharacterController characterController;
    /// <summary>
    /// Fixed depth of the drag plane and of the floor.
    /// </summary>
    private float onGroundZ = 6.6f;
    public BoxCollider boxCollider;
    /// <summary>
    /// True while the cat sits on furniture.
    /// </summary>
    private bool inSet;
    public Transform oldParent;
    public moveMent moveMent;

    private Camera palyerCamera;

    public bool isDrag;
    //合成拖拽改动
    public Transform colliderTr;
    /// <summary>
    /// Set in Start, so the most recently started instance is the one kept.
    /// </summary>
    public static catContrll instance;
    private void Start()
    {
        instance = this;
        // Found by object name. The cat turns to face this camera after drags and drops.
        palyerCamera = GameObject.Find("Main Camera-cat").GetComponent<Camera>();
    }

    public void changeBanding()
    {
        oldParent = transform.parent;
        moveMent = oldParent.Find("地板碰撞").GetComponent<moveMent>();
    }
    //合成拖拽改动
    public void dragToTr(Transform tr)
    {
    }
    //合成拖拽改动
    public void dragLeaveTr()
    {
        colliderTr = null;
    }
    private void OnMouseUp()
    {
        // Releases are ignored while UI is shown.
        if (GameManager.isUIShow)
        {
            return;
        }
        isDrag = false;
        moveMent.isDrage(isDrag);
        bool hasSet = false;
        // Casts 100 units along -forward. RaycastAll does not sort hits by distance, so the first
        // setobj entry in the array wins.
        RaycastHit[] hits = Physics.RaycastAll(transform.position, -transform.forward, 100);
        if (hits.Length > 0)
        {

            for (int i = 0; i < hits.Length; i++)
            {

                if (hits[i].collider.tag == "setobj")
                {
                    print(hits[i].collider.name);
                    hasSet = true;
                    boxCollider.enabled = true;
                    //拖入家具摆放的逻辑 操作父类
                    transform.SetParent(hits[i].collider.transform.Find("root"), false);
                    // SetParent with false keeps local values, and zeroing the position places the
                    // cat exactly on root.
                    transform.localPosition = new Vector3(0, 0, 0);
                    characterController.enabled = false;
                    inSet = true;
                    break;
                }
            }
        }
        if (!hasSet)
        {
            // Floor clamp: below 100 px from the screen bottom, y goes back to its value at drag
            // start. x is held to [-3.5, 3.5], and y above -1.227688 becomes -1, all at onGroundZ.
            // Example: a drop at x 4.2, y 0 ends at x 3.5, y -1.
            if (Camera.main.WorldToScreenPoint(transform.position).y < 100)
            {
                transform.position = new Vector3(transform.position.x, oldPOs.y, onGroundZ);
            }
            if (transform.position.x < -3.5f)
            {
                transform.position = new Vector3(-3.5f, transform.position.y, onGroundZ);
            }
            if (transform.position.x > 3.5f)
            {
                transform.position = new Vector3(3.5f, transform.position.y, onGroundZ);
            }
            if (transform.position.y > -1.227688f)
            {
                transform.position = new Vector3(transform.position.x, -1, onGroundZ);
            }

            characterController.enabled = true;
            transform.LookAt(palyerCamera.transform);

            // Only the yaw from LookAt is kept, so the cat stays upright.
            transform.localRotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
            boxCollider.enabled = false;
            inSet = false;
        }
        if (!inSet && !isDrag && !characterController.enabled && boxCollider.enabled)
        {

            boxCollider.enabled = false;
            characterController.enabled = true;
            transform.SetParent(oldParent, false);
            transform.LookAt(palyerCamera.transform);
        }
    }

    /// <summary>
    /// Unity runs an IEnumerator OnMouseDown as a coroutine, which lets the drag loop below wait
    /// between steps.
    /// </summary>
    IEnumerator OnMouseDown()
    {
        if (GameManager.isUIShow)
        {
            yield break;
        }
       
        else
        {
            // Remembered for the floor clamp in OnMouseUp.
            oldPOs = this.transform.position;

        

            moveMent.init();
            // moveMent receives the current isDrag before dragging starts, which is false after a
            // previous release.
            moveMent.isDrage(isDrag);
            if (characterController.enabled)
            {
                characterController.enabled = false;
            }

            m_TargetScreenVec = Camera.main.WorldToScreenPoint(this.transform.position);
            // The offset is measured at the cat's own screen depth, so it stays constant during
            // the drag.
            m_Offset = this.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_TargetScreenVec.z));
   
            //鼠标拖动  
            while (Input.GetMouseButton(0))
            {
                // Each step reparents the cat to oldParent (lifting it off furniture), maps the
                // pointer to world space plus the offset, pins z, faces the camera, then waits for
                // the next physics step.
                isDrag = true;
                moveMent.isDrage(isDrag);
                transform.SetParent(oldParent, false);
                transform.LookAt(palyerCamera.transform);

                transform.position = new Vector3(transform.position.x, transform.position.y, onGroundZ);

                m_TargetScreenVec = Camera.main.WorldToScreenPoint(new Vector3(transform.position.x, transform.position.y, onGroundZ));
                transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_TargetScreenVec.z)) + m_Offset;
                transform.position = new Vector3(transform.position.x, transform.position.y, onGroundZ);
                transform.LookAt(palyerCamera.transform);

                yield return new WaitForFixedUpdate();
            }
        }
    }

}
