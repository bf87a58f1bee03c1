/*
 * If a rewarded video is ready it is played, and its callback sets the player avatar's sleep to
 * 100; otherwise nothing happens.
 */
using UnityEngine;

public class StoreFreeADBut : MonoBehaviour
{

	void Start ()
    {
	
	}

    public void ShowBut()
    {
        if (ADManager.Instance().RewardedVideoReady())
        {
            ADManager.Instance().PlayRewardedVideo(delegate
            {
                ((Avatar)GameManager.entityManager.Player).sleep = 100;
            });
        }
    }
}
