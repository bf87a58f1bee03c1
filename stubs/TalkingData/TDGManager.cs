// Stand-in for the TalkingData game-analytics wrapper (TDGManager): each event is written to the log.
using UnityEngine;

public class TDGManager
{
    static readonly TDGManager instance = new TDGManager();

    public static TDGManager GetInstance()
    {
        return instance;
    }

    public void AddEvent(string eventId)
    {
        Log("event " + eventId);
    }

    public void OnBegin(string missionId)
    {
        Log("mission begin " + missionId);
    }

    public void OnCompleted(string missionId)
    {
        Log("mission completed " + missionId);
    }

    public void OnPurchase(string item, int number, double price)
    {
        Log("purchase " + item + " x" + number + " for " + price);
    }

    public void OnUse(string item, int number)
    {
        Log("use " + item + " x" + number);
    }

    public void SetLevel(int level)
    {
        Log("level " + level);
    }

    static void Log(string message)
    {
        Debug.Log("TalkingData: " + message);
    }
}
