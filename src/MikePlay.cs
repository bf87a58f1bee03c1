/*
 * A draggable image that stretches 40 units taller while dragged and eases back to its start
 * height on release. On release, if its first child is active, it passes its own object name to
 * MilkPanel.getMike and hides that child, so each activation of the child is reported once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MikePlay : MonoBehaviour
{
    private Image image;
    private Transform tr;
    private RectTransform rtr;
    private float oldY;

    public MilkPanel milkPanel;
    private GameObject child;

    // Use this for initialization
    void Start()
    {
        image = transform.GetComponent<Image>();

        // Clicks and drags only register where the sprite's alpha is at least 0.5, so transparent
        // areas of the image don't start a drag.
        image.alphaHitTestMinimumThreshold = 0.5f;

        tr = image.transform;
        rtr = tr.GetComponent<RectTransform>();
        // Resting height, captured once, so repeated drags always stretch from and return to the
        // same value rather than compounding.
        oldY = rtr.sizeDelta.y;

        child=transform.GetChild(0).gameObject;

        EventInterface.AddOnEvent(tr, DragEnd, "onEndDrag");
        EventInterface.AddOnEvent(tr, Drag, "onDrag");

    }

    private void Drag(Transform go)
    {
        rtr.DOSizeDelta(new Vector2(rtr.sizeDelta.x, oldY + 40), 0.2f);
    }

    private void DragEnd(Transform go)
    {
        rtr.DOSizeDelta(new Vector2(rtr.sizeDelta.x, oldY), 0.2f);

        if (child.activeSelf)
        {
            // The object's name must match a child of MilkPanel.MikeRoot, because getMike looks
            // the item up by that name.
            milkPanel.getMike(transform.name);
            child.SetActive(false);   
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
