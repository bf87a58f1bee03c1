/*
 * Persists across scene loads, then runs the AccountBase startup.
 */
using UnityEngine;
using LitJson;
/// <summary>
/// 账户类
/// </summary>
public class Account:AccountBase 
{
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        base.Start();

    }
}
