/*
 * Hands every object entering this trigger to fishPanel.addFish.
 */
using UnityEngine;

public class fishGan : MonoBehaviour
{
	public fishPanel _fishPanel;

	private void OnTriggerEnter2D(Collider2D collision)
	{
		_fishPanel.addFish(collision.gameObject);
	}
}
