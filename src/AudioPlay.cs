/*
 * Plays a cat sound effect loaded from music/eff/ by name, for animation events to call.
 */
using UnityEngine;

public class AudioPlay : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
    //音频写到脚本里----主要用于和动画boardcaster关联使用
    public void PlayerSound(string Name) 
    {
        audioManager.GetInstance().PlayCatEffect("music/eff/" + Name, false);
     }
	
}
