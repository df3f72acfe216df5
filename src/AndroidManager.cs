/*
 * Bridges the game to the Android activity for in-app purchases and applies their results. Awake
 * looks up the current Unity activity, and IAP_Shells or IAP_Game passes a product id to that
 * activity's Java method Billing. The result methods update GameData, return whichever purchase
 * screen (Purchase or Purchase2) exists to its MAIN state, and show a two-second message: Chinese
 * when GameData.Language is 0, English otherwise. Instance finds or creates one component, so
 * callers always get an object.
 */
using UnityEngine;

public class AndroidManager : MonoBehaviour 
{
    private static AndroidManager _instance;
    public AndroidJavaObject activity = null;
    protected string androidLog = "No Log";

    public string ShellsID = "com.jalrerix.wilddefense.shells";
    public string PassID = "com.jalrerix.wilddefense.pass";

    void Awake()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // A fixed GameObject name lets Unity's name-addressed messaging reach this component.
        name = "AndroidManager";
        _instance = this;
    }

    public void AndroidLog(string newAndroidLog)
    {
        androidLog = newAndroidLog;
    }

    /// <summary>
    /// Lazily resolves the singleton: first the cached reference, then any AndroidManager in the
    /// scene, and only then a new GameObject, whose own Awake also runs.
    /// </summary>
    public static AndroidManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(AndroidManager)) as AndroidManager;
                if (_instance == null)
                {
                    var obj = new GameObject("AndroidManager");
                    _instance = obj.AddComponent<AndroidManager>();
                }
            }

            return _instance;
        }
    }

    public void IAP_Shells()
	{
        activity.Call("Billing",ShellsID);
    }
    
    public void IAP_Game()
	{
        activity.Call("Billing",PassID);
    }

	/// <summary>
	/// Adds 3000 gold and saves it before updating the Purchase screen, which must exist since
	/// Purchase.Inst is used without a null check.
	/// </summary>
	public void UpdateItem1()
	{
		GameData.Gold += 3000;
		GameData.SaveGameData();
		
		Purchase.Inst.m_stateID = Purchase.StateID.MAIN;
		
		Purchase.Inst.showInfo = true;
		Purchase.Inst.showInfoTimer = 2.0f;
		
		if (GameData.Language==0)
			Purchase.Inst.showInfoStr = "谢谢!购买已成功!";
		else
			Purchase.Inst.showInfoStr = "Thank You! You purchase was successful.";
	}
	
	public void UpdateItem2()
	{
		Purchase2.Inst.UnLockMap();
		GameData.SaveGameData();
						
		Purchase2.Inst.m_stateID = Purchase2.StateID.MAIN;
		
		Purchase2.Inst.showInfo = true;
		Purchase2.Inst.showInfoTimer = 2.0f;
		if (GameData.Language==0)
			Purchase2.Inst.showInfoStr = "谢谢!购买已成功!";
		else
			Purchase2.Inst.showInfoStr = "Thank You! You purchase was successful.";
	}

	/// <summary>
	/// When both screens exist only Purchase is reset; with neither, nothing happens.
	/// </summary>
	public void CancelPurchaseDlg()
	{
		if (Purchase.Inst != null)
			Purchase.Inst.m_stateID = Purchase.StateID.MAIN;
		else if (Purchase2.Inst != null)
			Purchase2.Inst.m_stateID = Purchase2.StateID.MAIN;
	}
	
	public void ErrorInPurchaseDlg()
	{
		if (Purchase.Inst != null)
		{
			Purchase.Inst.m_stateID = Purchase.StateID.MAIN;
			
			Purchase.Inst.showInfo = true;
			Purchase.Inst.showInfoTimer = 2.0f;
			if (GameData.Language==0)
				Purchase.Inst.showInfoStr = "购买未能成功";
			else
				Purchase.Inst.showInfoStr = "Error in purchase";
		}
		else if (Purchase2.Inst != null)
		{
			Purchase2.Inst.m_stateID = Purchase2.StateID.MAIN;
			
			Purchase2.Inst.showInfo = true;
			Purchase2.Inst.showInfoTimer = 2.0f;
			if (GameData.Language==0)
				Purchase2.Inst.showInfoStr = "购买未能成功";
			else
				Purchase2.Inst.showInfoStr = "Error in purchase";
		}
	}
}
