using DG.Tweening;
using UnityEngine;

public class uiDoAni : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Starts a looping button animation on this object at load.
        Util.DoBtnLoopAnim(transform,0.15f);
    }

   
}
