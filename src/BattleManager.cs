/*
 * Runs timed enemy waves for a level and ends the level once the last wave is cleared. Start
 * chooses the first delay and, when a saved game is continued, resumes at the saved wave. Update
 * counts that delay down only while no counted enemies remain, then calls NewWave. NewWave has
 * every spawner produce the current wave and adds that wave's enemy count to m_SpawnedCount.
 * RemoveEnemy lowers the count, so it must be called once per counted enemy for the timer to
 * resume and for FINISH to be reached.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Game/Spawn/BattleManager")]
public class BattleManager : MonoBehaviour 
{
	/// <summary>
	/// Awake sets this to the instance that woke most recently.
	/// </summary>
	public static BattleManager Inst;
	
	
	[System.Serializable]
	public class AttackWeight
	{
		public float LightArmored = 1;
		public float HarveyArmored = 1;
		public float Airforces = 1;
		public float Building = 1;
		public float Water = 1;
	}
	
	

	public AttackWeight m_MeleeWeigth;
	public AttackWeight m_LongRangeWeigth;
	public AttackWeight m_MagicWeigth;
	public AttackWeight m_WaterWeigth;
	public AttackWeight m_DestroyWeigth;
	
	public GameObject m_FinalWave;
	
	/// <summary>
	/// Holds the summed m_Enemies lengths of the waves spawned so far, minus RemoveEnemy calls;
	/// zero means the field is treated as clear.
	/// </summary>
	internal int m_SpawnedCount = 0;  

	public EnemySpawner[] m_Spawners;
	
	// the time delay for each wave
	public float[] m_WaveTimer;

	protected float m_Timer;
	
	internal int m_TotalWaveCout ;
	internal int m_CurrentWave;
	
	void Awake()
	{
		Inst = this;
	}
	
	void Start() 
	{
		if(m_WaveTimer.Length>0)
		{
			m_Timer = m_WaveTimer[m_CurrentWave];
		}
		else
			m_Timer = 0;
		

		
		m_TotalWaveCout = m_WaveTimer.Length;
		
		
		// When continuing, UpdateWave runs while m_CurrentWave is one past the saved number, and
		// then the value is put back. Because the timer is zero, the first Update spawns the saved
		// wave: a saved 2 is shown as 3 and spawns index 2.
		if(PlayerController.ISCONTINUE)
		{
		        m_CurrentWave = GameData.WaveNumber;
			m_CurrentWave++;
			m_Timer = 0;
		}
		
		PlayerController.Inst.UpdateWave();
		if(PlayerController.ISCONTINUE)
		{
			m_CurrentWave--;
		}

	}
	
	void Update() 
	{
		if(!GameManager.Inst.m_State.IsState(GameManager.MAIN.Instance))
			return;
		
		if(PlayerController.Inst.m_IsTimeStop)
			return;

		if(m_SpawnedCount == 0 && m_CurrentWave>=m_TotalWaveCout)
		{
			GameManager.SetState(GameManager.FINISH.Instance);
			return;
		}
		
		// With m_WaveTimer {5, 10}, wave 0 spawns after 5 s, and the 10 s count for wave 1 starts
		// only after every wave-0 enemy is removed.
		if(m_Timer>0 && m_SpawnedCount == 0)
			m_Timer-=Time.deltaTime;
		
		if(m_Timer <= 0 )
		{
			NewWave();
		}
	}
	
	
	IEnumerator WaitingForNextWave()
	{
		yield return new WaitForSeconds(1);
		
		if(Time.time - m_WaveTimer[m_CurrentWave] > m_Timer && m_SpawnedCount == 0)
		{
			NewWave();
		}
		
		if(m_CurrentWave < m_TotalWaveCout)
			StartCoroutine(WaitingForNextWave());
		else
		{		
			GameManager.SetState(GameManager.FINISH.Instance);
		}
	}
	
	void NewWave()
	{
		if(m_CurrentWave >= m_WaveTimer.Length)
		{
			return;
		}
		GameData.TraceBattleData();
		
		if(m_CurrentWave == m_WaveTimer.Length - 1)
		{
			GameObject.Instantiate(m_FinalWave);
		}
		
		for(int sel = 0;sel<m_Spawners.Length;sel++)
		{
			if( m_Spawners[sel] != null)
			{
				m_Spawners[sel].ProduceEnemies(m_CurrentWave);
				
				if(m_Spawners[sel].m_SpawnEnemies.Length>0 && m_CurrentWave<m_Spawners[sel].m_SpawnEnemies.Length ){
                   
                   if(m_Spawners[sel].m_SpawnEnemies[m_CurrentWave].m_Enemies != null) {
                       m_SpawnedCount += m_Spawners[sel].m_SpawnEnemies[m_CurrentWave].m_Enemies.Length;
                    }                   
				}
			}
		}
		m_CurrentWave++;
		
		PlayerController.Inst.UpdateWave();
		
		if(m_CurrentWave < m_WaveTimer.Length){
		    m_Timer = m_WaveTimer[m_CurrentWave];
        }
	}
	
	public void RemoveEnemy()
	{
		m_SpawnedCount--;
	}
}
