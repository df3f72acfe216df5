using UnityEngine;

[AddComponentMenu("Game/Singleton/CameraPoint1")]
public class CameraPoint1 : MonoBehaviour 
{
  // Singleton instance
  public static CameraPoint1 Instance = null;

  public bool m_BigMapMode;
  
  void Awake()
  {
    // Save a reference to the CameraPoint component as our singleton instance
    if(Instance != null)
    {
            Debug.Log("Error:CameraPoint");
    }
    Instance = this;
    
    // Counterpart of CameraPoint. It acts only when the screen is at most 384 px tall; for
    // example, 320/768 = 0.417 restores here.
    if (m_BigMapMode)
    {
		if (Screen.height/768.0f > 0.5f)
			return;
    	
		transform.position = new Vector3(GameData.LastLevelPosX,0,GameData.LastLevelPosY);
	}
  }
  
    /// <summary>
    /// Same height rule as Awake, so each camera point saves only for its own screen size.
    /// </summary>
    public void OnLeaveBigMap()
  {
  	if (m_BigMapMode)
  	{
    	if (Screen.height/768.0f > 0.5f)
			return;
		
		GameData.LastLevelPosX = transform.position.x;
		GameData.LastLevelPosY = transform.position.z;
	}
  }
  
  void OnDisable()
  {
    // Clear reference
    Instance = null;
  }
  
  void OnDrawGizmos()
  {
    // Display icon in the Editor in the position of the game object
    Gizmos.DrawIcon(transform.position,"CameraPoint1.tif");
  }
}
