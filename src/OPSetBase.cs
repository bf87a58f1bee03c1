/*
 * Swaps the player's model for opCat and back. CatInOP shows opCat and hides the avatar's second
 * child. CatLeaveOP undoes this only after a CatInOP, so a leave without a matching enter does
 * nothing.
 */
using UnityEngine;

public class OPSetBase : MonoBehaviour {
    public GameObject opCat; 
    public Avatar avatar;
    // Use this for initialization
    void Start () {
        avatar = (Avatar)GameManager.entityManager.Player;
    }
    private bool isIn;
    public virtual void CatInOP()
    {
        isIn = true;
        Util.SetActive(opCat, true);
        Util.SetActive(avatar.OBJ.transform.GetChild(1), false);
    }
    public virtual void CatLeaveOP()
    {
        if (!isIn)
        {
            return;
        }
        isIn = false;
        Util.SetActive(opCat, false);
        Util.SetActive(avatar.OBJ.transform.GetChild(1), true);
    }
}
