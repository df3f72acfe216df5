/*
 * Shows a textured plane placed at this object's position, turned to match its rotation, pushed
 * m_dist along the plane's local Y and sized to the screen aspect. Start creates the plane and
 * sets its texture. ForceUpdate repeats only the placement and scaling, so it needs Start to have
 * run first.
 */
using UnityEngine;

public class Background : MonoBehaviour {

	public Transform m_prefabPlane; // プレーンプレハブ
	public Texture m_BackgroundImage; // 背景画像
	/// <summary>
	/// Set in Awake, so it is assigned before any Start runs.
	/// </summary>
	public static Background Instance = null;

	private Transform m_plane;
	/// <summary>
	/// Plane Z scale; X is this times width/height, so a 1920x1080 screen gives 204.8 by 115.2.
	/// </summary>
	public float m_BackgroundScale = 115.2f;
	private float m_dist = 1000;

	// Use this for initialization
	private void Awake() {
		Instance = this;
	}
	
	void Start () {

		float screenW = Screen.width;
		float screenH = Screen.height;
		
		// プレーンを配置
		m_plane = (Transform)Instantiate(m_prefabPlane);
		// z軸の向きを揃える
		Vector3 rotation = transform.eulerAngles;
		rotation.x -= 90.0f;
		m_plane.eulerAngles = rotation;
		// z軸の向きをカメラの写る向きに
		m_plane.Rotate(0, 180, 0);
		
		// プレーンの位置をカメラの位置に
		m_plane.position = transform.position;
		// プレーンを少し奥に移動
		m_plane.Translate(0, -m_dist, 0);
		
		// プレーンの大きさを調整
		m_plane.localScale = new Vector3(screenW / screenH * m_BackgroundScale,1,m_BackgroundScale) ;
		
		// テクスチャを貼る
		m_plane.renderer.sharedMaterial.mainTexture = m_BackgroundImage;
		// バンプマップにもデータを許可
		m_plane.renderer.sharedMaterial.SetTexture("_BumpMap", m_BackgroundImage);
	}
	
	void LateUpdate () { }
	
	// 反射するオブジェクトが後に追加された時に強制更新する
	public void ForceUpdate() {
		
		// m_plane exists only after Start; the texture is not set again here.
		float screenW = Screen.width;
		float screenH = Screen.height;
		
		// z軸の向きを揃える
		Vector3 rotation = transform.eulerAngles;
		rotation.x -= 90.0f;
		m_plane.eulerAngles = rotation;
		// z軸の向きをカメラの写る向きに
		m_plane.Rotate(0, 180, 0);
		
		// プレーンの位置をカメラの位置に
		m_plane.position = transform.position;
		// プレーンを少し奥に移動
		m_plane.Translate(0, -m_dist, 0);
		
		// プレーンの大きさを調整
		m_plane.localScale = new Vector3(screenW / screenH * m_BackgroundScale,1,m_BackgroundScale);
	}
}
