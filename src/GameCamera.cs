/*
 * Keeps the main camera at a set distance and angle from a tracked point, always facing it. Awake
 * and Start choose the tracked point (CameraPoint or CameraPoint1, by screen height) and set field
 * of view and distance from screen height. Each LateUpdate then eases m_rot toward the current
 * mode's target angles, re-places the camera through Follow and refreshes Background. Control
 * moves the tracked point from mouse deltas and can clamp it between limit transforms, and
 * ChangeCameraMode swaps between NORMAL and PERSPECTIV. Start must run before LateUpdate or
 * Control, because m_Transform and m_CameraPoint are first set there.
 */
using UnityEngine;

/// <summary>
/// Attach this to the main camera this script handles the 
/// side scrolling camera's rotations and Zooming.
/// </summary>

[AddComponentMenu("Game/Singleton/GameCamera")]
public class GameCamera : MonoBehaviour {

    public enum CameraModeID
    {
    	NORMAL = 0,
    	FRONT = 1,
    	UNCHANGE = 2,
		PERSPECTIV = 3,
    }
    /// <summary>
    /// When true, Control clamps the tracked point, so all four limit transforms must then be
    /// assigned.
    /// </summary>
    public bool m_LimitCamera;
    public Transform m_LimitsTop;
    public Transform m_LimitsBottom;
    public Transform m_LimitsLeft;
    public Transform m_LimitsRight;
    public CameraModeID m_CMode;
    private Transform m_Transform;
    private Transform m_CameraPoint;
	
	private enum DISTTYPE
	{
		NORMAL = 0,
		FAR = 1,
	}
	
	private DISTTYPE m_distType;
    
    //The default distance from the camera to the cameraPoint. 
    //This combined with the rotation is also what determines 
    //the camera position
    public float m_distance = 24.5f;
    /// <summary>
    /// Pitch and yaw in degrees; LateUpdate moves these toward the target of the current mode.
    /// </summary>
    public Vector3 m_rot = new Vector3(-55, 215, 0);

    //Speed for camera switching
    protected float m_ChaneModeSpeed = 300;
    public float FOV = 40;
    float targetRot;

    // Use this for initialization
	void Awake()
	{
		UnityEngine.Camera.main.fieldOfView = FOV;

        // The scaler always ends as 0.8 or 1: a height of 600 gives 0.78, which becomes 0.8, so
        // the distance drops from 24.5 to 19.6.
        float scaler = Screen.height / 768.0f;
        if (scaler > 0.8f)
        {
            scaler = 1f;
        }
        else if (scaler < 0.8f)
        {
            scaler = 0.8f;
        }
        if (m_CMode == CameraModeID.NORMAL)
        {
            m_rot = new Vector3(-55, 215, 0);
        }
        else if (m_CMode == CameraModeID.FRONT)
        {
            m_rot = new Vector3(-55, 180, 0);
        }
        m_distance *= scaler;
	}

	// Use this for initialization
	void Start ()
	{
		m_Transform = transform;

        float scaler = Screen.height / 768.0f;
        // Heights above 384 track CameraPoint; lower ones track CameraPoint1 with a narrower view.
        // A FOV of zero or less is left as it is.
        if (scaler > 0.5f)
        {
            m_CameraPoint = CameraPoint.Instance.transform;
            if (FOV > 0)
            {
                FOV = 35;
            }
            UnityEngine.Camera.main.fieldOfView = FOV;
        }
        else
        {
            m_CameraPoint = CameraPoint1.Instance.transform;
            if (FOV > 0)
            {
                FOV = 25;
            }
            UnityEngine.Camera.main.fieldOfView = FOV;
        }

        // Outside UNCHANGE, this replaces the distance set in Awake with 21, or 16.8 when the
        // height is 576 or less.
        if (m_CMode != CameraModeID.UNCHANGE)
        {
            scaler = Screen.height / 768f;
            if (scaler > 0.75f)
            {
                scaler = 1;
            }
            else if (scaler <= 0.75f)
            {
                scaler = 0.8f; ;
            }
            m_distance = 21f * scaler;
        }

		//point the camera back behind the player
		Follow ();
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	void LateUpdate ()
	{
        // NORMAL sets FOV and distance again every frame, so edits made elsewhere do not last in
        // this mode.
        if (m_CMode == CameraModeID.NORMAL)
        {
            float scaler = Screen.height / 768.0f;
            if (scaler > 0.5f)
            {
                if (FOV > 0)
                {
                    FOV = 30;
                }
                UnityEngine.Camera.main.fieldOfView = FOV;
            }
            else
            {
                if (FOV > 0)
                {
                    FOV = 30;
                }
                UnityEngine.Camera.main.fieldOfView = FOV;
            }

            if (scaler > 0.75f)
            {
                scaler = 1;
            }
            else if (scaler <= 0.75f)
            {
                scaler = 0.8f; ;
            }
            m_distance = 21f * scaler;

            // Raises yaw and lowers pitch toward (-55, 215), each clamped so it stops exactly
            // there. At 60 fps one step is 5 degrees, so a yaw of 180 reaches 215 in 7 frames.
            if (m_rot.y < 215 || m_rot.x > -55)
            {
                Vector3 rot = m_rot;
                rot.y += Time.deltaTime * m_ChaneModeSpeed;
                if (rot.y >= 215)
                {
                    rot.y = 215;
                }

                rot.x -= Time.deltaTime * m_ChaneModeSpeed;
                if (rot.x <= -55)
                {
                    rot.x = -55;
                }
                m_rot = rot;
            }
        }
        else if (m_CMode == CameraModeID.FRONT)
        {
            // FRONT only lowers yaw to 180 and leaves pitch where it is.
            if (m_rot.y > 180)
            {
                Vector3 rot = m_rot;
                rot.y -= Time.deltaTime * m_ChaneModeSpeed;
                if (rot.y <= 180)
                {
                    rot.y = 180;
                }
                m_rot = rot;
            }
        }
		else if (m_CMode == CameraModeID.PERSPECTIV) {
            UnityEngine.Camera.main.fov = 45;
            m_distance = 13;
            // Raises pitch toward -28 at the same speed as the other modes.
            if (m_rot.x < -28)
            {
                Vector3 rot = m_rot;
                rot.x += Time.deltaTime * m_ChaneModeSpeed;
                if (rot.x >= -28)
                {
                    rot.x = -28;
                }
                m_rot = rot;
            }
        }

        // Placed after the angle update so this frame's rotation is used. LateUpdate runs after
        // every Update, so any movement of the point made this frame is already applied.
        Follow();
        if (Background.Instance != null)
        {
            Background.Instance.ForceUpdate();
        }
	}

    /// <summary>
    /// Puts the camera on the point, applies m_rot, then moves it m_distance along its own z axis
    /// before turning it back to face the point.
    /// </summary>
    void Follow()
    {
        //Track the player
        m_Transform.position = m_CameraPoint.position;		//move the camera to the player
		
		//apply the rotation
        m_Transform.eulerAngles = m_rot;

        m_Transform.Translate(0, 0, m_distance);	//offset the cameras distance from the player

        //Look at the player
        transform.LookAt(m_CameraPoint);
    }

    /// <summary>
    /// Editor menu version of Follow; it uses transform directly and finds the point by tag,
    /// because m_Transform may not be set outside play.
    /// </summary>
    [ContextMenu("Build")]
    void Build()
    {
        //Track the player

        if(m_CameraPoint == null)
            m_CameraPoint = GameObject.FindGameObjectWithTag("CameraPoint").transform;
            
        transform.position = m_CameraPoint.position;        //move the camera to the player

        //apply the rotation
       transform.eulerAngles = m_rot;

        transform.Translate(0, 0, m_distance);      //offset the cameras distance from the player

        //Look at the player
        transform.LookAt(m_CameraPoint);
    }

    /// <summary>
    /// Zeroing pitch and roll keeps all moves level. mx moves the point along the camera's yaw
    /// minus 90, and my moves it against the camera's yaw heading. Both moves overwrite the point's
    /// own rotation.
    /// </summary>
    public void Control(bool mouse, float mx, float my)
    {
        if (mouse)
        {
            if (mx != 0)
            {
                Vector3 angle = m_Transform.eulerAngles;
                angle.x = 0;
                angle.z = 0;
                angle.y -= 90;

                m_CameraPoint.eulerAngles = angle;

                m_CameraPoint.Translate(0, 0, mx);
            }
        }
        if (mouse)
        {
            if (my != 0)
            {
                Vector3 angle = m_Transform.eulerAngles;
                angle.x = 0;
                angle.z = 0;
                m_CameraPoint.eulerAngles = angle;

                m_CameraPoint.Translate(0, 0, -my);

            }
        }
        Vector3 pos = m_CameraPoint.position;
        if (m_LimitCamera)
        {
            // s is the aspect ratio minus 4/3: 16:9 gives 0.44, so each x bound shrinks by 4.4
            // units. Values below 0.1 count as 0, and the cap of 0.5 means at most 5 units.
            float s = (Screen.width * 1.0f) / Screen.height - 4 / 3.0f;
            if (s < 0.1f)
            {
                s = 0;
            }
            if (s > 0.5f)
            {
                s = 0.5f;
            }
            // On z, the left limit is the upper bound and the right limit the lower one.
            if (pos.z > m_LimitsLeft.position.z)
            {
                pos.z = m_LimitsLeft.position.z;
            }
            else if (pos.z < m_LimitsRight.position.z)
            {
                pos.z = m_LimitsRight.position.z;
            }

            if (pos.x < m_LimitsBottom.position.x + s * 10)
            {
                pos.x = m_LimitsBottom.position.x + s *10;
            }
            else if (pos.x > m_LimitsTop.position.x - s * 10)
            {
                pos.x = m_LimitsTop.position.x - s * 10;
            }
            // The point is written back only when limiting is on; the moves above take effect
            // either way.
            m_CameraPoint.position = pos;
        }
    }
	public void ChangeCameraMode()
	{
		// FRONT and UNCHANGE stay as they are.
		if (m_CMode == CameraModeID.NORMAL)
		{
			m_CMode = CameraModeID.PERSPECTIV;
		}
		else if (m_CMode == CameraModeID.PERSPECTIV)
		{
			m_CMode = CameraModeID.NORMAL;
		}
	}
}
