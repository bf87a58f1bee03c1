/*
 * Sends enter and leave messages to the parent, such as eatItem, when this object touches or
 * leaves an eatE trigger.
 */
using UnityEngine;

public class itemIconCollider : MonoBehaviour
{

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "eatE" && transform != null && transform.parent != null)
        {
            transform.parent.SendMessage("enter");
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "eatE" && transform != null && transform.parent != null)
        {
            transform.parent.SendMessage("leave");
        }
    }
}
