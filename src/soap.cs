/*
 * A draggable soap UI item that snaps back to its starting anchored position on release. It spawns
 * a copy of paopao whenever a collider whose name contains "猫手" enters its trigger. Dragging is
 * wired two ways, both writing the shared offset and anchoredPosition: EventInterface callbacks
 * that use "Main Camera-UI", and Unity's IBeginDragHandler and IDragHandler, which use
 * eventData.enterEventCamera.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class soap : MonoBehaviour, IDragHandler, IBeginDragHandler
{
    public GameObject paopao;

    int EffcetTimerID;
    RectTransform rect;
    Canvas canvas;
    Camera camera;
    Vector2 offset = new Vector2();
    /// <summary>
    /// Home position captured in Start, so DragEnd returns the soap to its placement at startup.
    /// </summary>
    Vector2 old = new Vector2();
    ArrayList alleffect = new ArrayList();
    void Start()
    {
        rect = transform.GetComponent<RectTransform>();
        old = rect.anchoredPosition;
        camera = GameObject.Find("Main Camera-UI").GetComponent<Camera>();
        canvas = GameObject.Find("Canvas-EffectUI").transform.GetComponent<Canvas>();

        EventInterface.AddOnEvent(transform, Drag, "onDrag");
        EventInterface.AddOnEvent(transform, StartDrag, "OnBeginDrag");
        EventInterface.AddOnEvent(transform, DragEnd, "onEndDrag");



    }

    /// <summary>
    /// Acts only when the firing timer's id equals EffcetTimerID, and tracks each spawned copy in
    /// alleffect.
    /// </summary>
    void CreateEffcet(int timerID, object args)
    {
        if (timerID == EffcetTimerID)
        {
            GameObject go = GameObject.Instantiate(paopao, transform, false);
            go.SetActive(true);
            alleffect.Add(go);
        }
    }

    void DragEnd(Transform go)
    {
        rect.anchoredPosition = old;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.name.Contains("猫手"))
        {
            // The copy is centered on the soap and then moved under the soap's parent. Reparenting
            // keeps its world position, so the bubble stays where it spawned while the soap moves
            // on.
            GameObject go2 = GameObject.Instantiate(paopao, transform, false);
            go2.transform.parent = transform;
            go2.transform.localPosition = Vector3.zero;
            go2.SetActive(true);
            go2.transform.parent = transform.parent;

        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.transform.name.Contains("猫手"))
        {
        }
    }

    void StartDrag(Transform go)
    {
        Vector2 mouse = Input.mousePosition;

        Vector2 world;
        bool success = RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, mouse, camera, out world);
        if (success)
        {
            // Same offset scheme as the drag: the distance from the pointer to the soap is kept so
            // the soap does not jump under the pointer.
            offset = rect.anchoredPosition - world;
        }
    }

    void Drag(Transform go)
    {
        Vector2 mouse = Input.mousePosition;

        Vector2 worldPoint;
        bool success = RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, mouse, camera, out worldPoint);
        if (success)
        {
            rect.anchoredPosition = offset + worldPoint;

        }
    }

    void Update()
    {

    }

	public void OnDrag(PointerEventData eventData)
	{
        Vector2 mouse = Input.mousePosition;

        Vector2 worldPoint;
        // This path converts through the camera of the event's enter target rather than the cached
        // UI camera.
        bool success = RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, mouse, eventData.enterEventCamera, out worldPoint);
        if (success)
        {
            rect.anchoredPosition = offset + worldPoint;

        }
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
        Vector2 mouse = Input.mousePosition;

        Vector2 world;
        bool success = RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, mouse, eventData.enterEventCamera, out world);
        if (success)
        {
            offset = rect.anchoredPosition - world;
        }
	}
}
