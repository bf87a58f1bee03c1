/*
 * Lets the player drag a hand image inside a fixed box on the effect canvas. While the hand
 * overlaps the collider named 水槽 and washHandsPanel is working, the dirt overlay fades out over 4
 * s and then calls washHandsPanel.clean. Leaving the collider stops the fade partway, and SetDirty
 * and SetClearn snap the overlay fully on or off.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class handContral : MonoBehaviour,IDragHandler,IBeginDragHandler {

	Canvas canvas;
	RectTransform imgRect;
	public float min_x;
	public float max_x;
	public float min_y;
	public float max_y;
	public WashHandsPanel washHandsPanel;
	Transform dirty;

	private Vector2 offset;
	void Awake () {
		// The first child is the dirt overlay whose alpha every other method drives.
		dirty = transform.GetChild (0);
		canvas = GameObject.Find ("Canvas-EffectUI").transform.GetComponent<Canvas> ();
		imgRect = transform.GetComponent<RectTransform> ();
		// Only pixels with alpha of at least 0.5 receive pointer events.
		GetComponent<Image> ().alphaHitTestMinimumThreshold = 0.5f;
	}

	public void SetClearn(){
		dirty.GetComponent <Image> ().DOFade (0, 0);
	}

	public void SetDirty(){
		dirty.GetComponent <Image> ().DOFade (1, 0);
	}

	void Update () {
		
	}

	/// <summary>
	/// Stores the offset between the image and the pointer in canvas space, so a drag moves the
	/// image without jumping its anchor to the cursor.
	/// </summary>
	public void OnBeginDrag(PointerEventData eventData) {
		Vector2 cursor = eventData.position;
		Vector2 localPoint;

		bool isRectangle = RectTransformUtility.ScreenPointToLocalPointInRectangle ((RectTransform)canvas.transform,
			cursor, eventData.enterEventCamera, out localPoint);

		if (isRectangle) {
			offset = imgRect.anchoredPosition - localPoint;
		}
	}

	public void OnDrag(PointerEventData eventData) {

		Vector2 cursor = eventData.position;
		Vector2 localPoint;

		bool isRectangle = RectTransformUtility.ScreenPointToLocalPointInRectangle ((RectTransform)canvas.transform,
			cursor, eventData.enterEventCamera, out localPoint);

		if (isRectangle) {
			// Each axis is then clamped to its bounds; for example, x 520 with max_x 400 becomes
			// 400.
			imgRect.anchoredPosition = offset + localPoint;
			if (imgRect.anchoredPosition.x < min_x) {
				imgRect.anchoredPosition = new Vector2 (min_x, imgRect.anchoredPosition.y);
			}
			if (imgRect.anchoredPosition.x > max_x) {
				imgRect.anchoredPosition = new Vector2 (max_x, imgRect.anchoredPosition.y);
			}
			if (imgRect.anchoredPosition.y < min_y) {
				imgRect.anchoredPosition = new Vector2 (imgRect.anchoredPosition.x, min_y);
			}
			if (imgRect.anchoredPosition.y > max_y) {
				imgRect.anchoredPosition = new Vector2 (imgRect.anchoredPosition.x, max_y);
			}
		}
	}
	Tweener tweener;
	void OnTriggerEnter2D(Collider2D collision){
		if (collision.name == "水槽") {
			// A running fade is killed first, so re-entering fades again from the current alpha
			// instead of stacking tweens.
			if (tweener != null) {
				tweener.Kill ();
			}
			if (washHandsPanel.isWorking) {
				tweener = dirty.GetComponent <Image> ().DOFade (0, 4);
				tweener.OnComplete (washHandsPanel.clean);
			}
		}
	}

	void OnTriggerExit2D(Collider2D collision){
		if (collision.name == "水槽") {
			// A killed tween skips OnComplete, so leaving early keeps the partial alpha and clean
			// is not called.
			if (tweener != null) {
				tweener.Kill ();
			}
		}
	}
}
