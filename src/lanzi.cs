/*
 * Lets the player drag the basket sideways only, between min_x and max_x, and hands every object
 * it touches to fruitPanel.getFruit by the object's name.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class lanzi : MonoBehaviour,IDragHandler,IBeginDragHandler {

	Canvas canvas;
	RectTransform imgRect;

	public float min_x;
	public float max_x;

	public fruitPanel _fruitPanel;

	/// <summary>
	/// Pointer-to-basket offset in canvas space, set when a drag begins so the basket keeps its
	/// grab point.
	/// </summary>
	private Vector2 offset;
	void Start () {
		canvas = GameObject.Find ("Canvas").transform.GetComponent<Canvas> ();
	
		imgRect = transform.GetComponent<RectTransform> ();
	}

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
			Vector2 pos = offset + localPoint;
			// Only x follows the pointer; y keeps the basket's current height.
			imgRect.anchoredPosition = new Vector2 (pos.x, imgRect.anchoredPosition.y);
			if (imgRect.anchoredPosition.x < min_x) {
				imgRect.anchoredPosition = new Vector2 (min_x, imgRect.anchoredPosition.y);
			}
			if (imgRect.anchoredPosition.x > max_x) {
				imgRect.anchoredPosition = new Vector2 (max_x, imgRect.anchoredPosition.y);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D collision){
		// The caught object is hidden at once so it cannot trigger again while its fall tween
		// runs. Its name must parse as an integer, such as 4 for the bomb, or int.Parse throws.
		collision.gameObject.SetActive (false);

		_fruitPanel.getFruit (int.Parse (collision.name));

		
	}
}
