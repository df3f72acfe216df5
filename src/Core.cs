using UnityEngine;

/// <summary>
/// Shared helpers: scene loading, angles, GUITexture/GUIText factories and the music loop.
/// </summary>
public static class Core 
{
	// An object of the scene in which a load was asked for; it goes with that scene, so while it
	// is alive a load is already on its way.
	private static GameObject s_LoadMarker;
	
	/// <summary>
	/// Loads a scene. Callers call it every frame until the scene changes; only the first call
	/// in a scene starts the load.
	/// </summary>
	public static void LoadLevel(string name)
	{
		if(s_LoadMarker != null)
			return;
		s_LoadMarker = new GameObject("Core.LoadLevel");
		Application.LoadLevel(name);
	}
	
	/// <summary>
	/// Heading from one point to another on the ground plane, in degrees of yaw (0 = +Z, 90 =
	/// +X), from 0 to 360.
	/// </summary>
	public static float PolarAngle2D(Vector3 from, Vector3 to)
	{
		float angle = (float)(System.Math.Atan2(to.x - from.x, to.z - from.z) * 180.0 / System.Math.PI);
		if(angle < 0) angle += 360.0f;
		return angle;
	}
	
	/// <summary>
	/// The shortest turn from current to target, in degrees (-180, 180].
	/// </summary>
	public static float DeltaAngle(float current, float target)
	{
		float delta = (target - current) % 360.0f;
		if(delta > 180.0f) delta -= 360.0f;
		if(delta <= -180.0f) delta += 360.0f;
		return delta;
	}
	
	/// <summary>
	/// A new object with a GUITexture of tex at scale, anchored at its bottom-left corner (or its
	/// centre); the caller sets transform.position in viewport units.
	/// </summary>
	public static GameObject CreateGUITexture(Texture tex, float scale, bool center = false)
	{
		GameObject go = new GameObject(tex != null ? tex.name : "GUITexture");
		GUITexture gui = go.AddComponent<GUITexture>();
		gui.texture = tex;
		go.transform.localScale = new Vector3(0,0,0);
		float w = tex != null ? tex.width * scale : 0;
		float h = tex != null ? tex.height * scale : 0;
		if(center)
			gui.pixelInset = new Rect(-w*0.5f, -h*0.5f, w, h);
		else
			gui.pixelInset = new Rect(0, 0, w, h);
		return go;
	}
	
	/// <summary>
	/// Instantiates a GUIText prefab at a viewport position with a colour and text.
	/// </summary>
	public static GUIText CreateText2D(GameObject prefab, Vector3 pos, Color color, string text)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab, pos, Quaternion.identity);
		GUIText gui = go.GetComponent<GUIText>();
		gui.text = text;
		gui.material.color = color;
		return gui;
	}
	
	/// <summary>
	/// Keeps clip playing on the source; called every frame, it leaves a playing clip alone.
	/// </summary>
	public static void LoopMusic(AudioSource source, AudioClip clip)
	{
		if(source == null || clip == null)
			return;
		if(source.clip != clip)
		{
			source.Stop();
			source.clip = clip;
		}
		if(!source.isPlaying)
			source.Play();
	}
}
