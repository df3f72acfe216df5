using UnityEngine;

/// <summary>
/// Sound player.
/// warp audiosource componet.can play forever or after many five mins ,will auto destroy.
/// do not need other class to controller or drag data.
/// 
/// how to use
/// 
/// if need play a audio
/// 
///  	GameObject go =  new GameObject("Audio");
/// 	SoundPlayer player = go.AddComponent<SoundPlayer>();
/// 	player.m_clip = null;// must null,donot use this
/// 	player.m_IsLoop = true; // true or false
/// 	player.m_LiveTime = 0; //if change value ,will auto destroy after many time.
/// 	player.SetClip(_clip); //you can change clip in any game state, it  will repaly .
/// 
/// 	you can use "SoundPlayer.Instance" for set this audio on any state.
/// 
/// </summary>
[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("Game/Common/SoundPlayer")]
public class SoundPlayer : MonoBehaviour 
{
	/// <summary>
	/// The clip.
	/// </summary>
	public AudioClip m_clip;

	/// <summary>
	/// The instance.
	/// </summary>
	public static SoundPlayer Instance = null;
	
	/// <summary>
	/// if true this is loop audio,then it is destroyed only when m_LiveTime runs out.
	/// </summary>
	public bool m_IsLoop;
	
	/// <summary>
	/// this value indicates how many seconds after playing the audio
	/// </summary>
	public float m_LiveTime = 5f;

	/// <summary>
	/// The m_audio.
	/// </summary>
	private AudioSource m_audio;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake ()
	{
		// The most recently awakened player becomes Instance; an earlier one is not destroyed
		// here. DontDestroyOnLoad keeps it across scene loads.
		Instance = this;
		m_audio = audio;
		
		DontDestroyOnLoad(transform.gameObject);
	}
	
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
	}
	
	/// <summary>
	/// Sets the clip.
	/// </summary>
	/// <param name='clip'>
	/// Clip.
	/// </param>
	public void SetClip(AudioClip clip)
	{
		// The same clip returns early so playback does not restart; a null clip is never skipped.
		if( m_clip!=null && m_clip == clip)
		{
			return;
		}
		
		m_clip = clip;
		if(m_audio == null)
		{
			m_audio = audio;
		}
	
		m_audio.Stop();
		m_audio.clip = m_clip;
		m_audio.Play();
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
		if(m_clip!=null)
		{
			
			m_audio.clip = m_clip;
			// Start only plays when music is enabled; Update handles later changes of the setting.
			if(GameData.EnableMusic)
			{
				m_audio.Play();
			}
		}

	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		// Only looping players count down m_LiveTime; a value of zero or less means the loop lives
		// on until destroyed elsewhere.
		if(m_LiveTime>0f&&m_IsLoop)
		{		
			m_LiveTime-=Time.deltaTime;
			if(m_LiveTime<=0)
			{
				Destroy(gameObject);	
			}
			
		}
		// A loop restarts whenever it stops while music is enabled, and is stopped every frame
		// while music is disabled.
		if(m_IsLoop==true && m_audio.isPlaying == false && GameData.EnableMusic)
		{
			m_audio.clip = m_clip;
			m_audio.Play();
		}
		else if(GameData.EnableMusic == false)
		{
			m_audio.Stop();
		}
		// A non-looping player destroys itself once silent, including the frame after music is
		// turned off, since the branch above stops it.
		if(m_IsLoop == false && m_audio.isPlaying==false)
		{
			Destroy(gameObject);	
			return;
		}
	}
}
