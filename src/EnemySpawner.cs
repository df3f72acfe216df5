/*
 * Spawns enemy prefabs from this object's position in timed waves. Each wave holds a list of enemy
 * kinds, and each kind is an index into the Enemies prefab array. Start builds those lists from
 * each EnemyWave's inspector slots; when m_Random is set, it then overwrites them with a randomly
 * generated schedule. A call to ProduceEnemies starts a wave, and Update then spawns one enemy
 * each time m_timer runs out, setting its upgrade level and chaining dragon pieces onto the last
 * head. When a wave's list is used up, spawning stops and the timer is loaded with the next wave's
 * start delay until ProduceEnemies is called again.
 */
using UnityEngine;

[AddComponentMenu("Game/Spawn/EnemySpawner")]
public class EnemySpawner : MonoBehaviour
{
    /// <summary>
    /// Update casts these values to int to pick the prefab, so their order must match the Enemies
    /// array. The value _ (-1) marks an empty slot. Update also treats values 21 to 24 (DragonHead
    /// to Dragon4) as dragon pieces when it times spawns.
    /// </summary>
    public enum SPAWN_ENEMY
    {
        _=-1,
        BASIC1,
        BASIC2,
        BASIC3,
        Middle1,
        Middle2,
        Middle3,
        Boss1,//花骘蛙
        Boss2,//废都幻蛙
        Boss3,//闪电蝠
        Fly1,
        Fly2,
        Fly3,
        BASIC4,
        BASIC5,
        Middle4,
        Middle5,
        Fly4,
        Fly5,
        FrogKing,//王蛙
        FlyKing,//幻夜蝠
        Boss4,//火墙眼
        DragonHead,
        Dragon2,
        Dragon3,
        Dragon4,
    }

    [System.Serializable]
    public class EnemyWave
    {
        /// <summary>
        /// Upper bound on a wave's size, matching the fifteen slots; the random generator clamps
        /// every wave to it.
        /// </summary>
        public const int MAX_ENEMY = 15;
        /// <summary>
        /// Passed to UpgradLevel on every enemy spawned in this wave. The random generator raises
        /// negative values to 0.
        /// </summary>
        public int m_UpgradeLevel;
        /// <summary>
        /// Not saved; index of the next m_Enemies entry to spawn, reset to 0 by ProduceEnemies.
        /// </summary>
        [System.NonSerialized]
        public int m_Counter; 
        /// <summary>
        /// Length of m_Enemies once built. Update skips a wave whose count is 0 or less.
        /// </summary>
        public int m_EnemyCount;
        /// <summary>
        /// Delay in seconds before the wave's first spawn. Start loads wave 0's delay, and each
        /// later wave's delay is loaded when the previous wave finishes.
        /// </summary>
        public float m_StartTime = 1.0f;
        /// <summary>
        /// Seconds between two spawns in this wave, except between dragon pieces.
        /// </summary>
        public float m_TimePeriod = 1.0f;
        /// <summary>
        /// Built by Ini or by the random generator rather than by the inspector; Update indexes it
        /// with m_Counter.
        /// </summary>
        internal	SPAWN_ENEMY[] m_Enemies;
        public SPAWN_ENEMY enemy1 = SPAWN_ENEMY._;
        public SPAWN_ENEMY enemy2 = SPAWN_ENEMY._;
        public SPAWN_ENEMY enemy3 = SPAWN_ENEMY._;
        public SPAWN_ENEMY enemy4 = SPAWN_ENEMY._;
        public SPAWN_ENEMY enemy5 = SPAWN_ENEMY._;
        public SPAWN_ENEMY enemy6 = SPAWN_ENEMY._;
        public SPAWN_ENEMY enemy7 = SPAWN_ENEMY._;
        public SPAWN_ENEMY enemy8 = SPAWN_ENEMY._;
        public SPAWN_ENEMY enemy9 = SPAWN_ENEMY._;
        public SPAWN_ENEMY enemy10 = SPAWN_ENEMY._;
        public SPAWN_ENEMY enemy11 = SPAWN_ENEMY._;
        public SPAWN_ENEMY enemy12 = SPAWN_ENEMY._;
        public SPAWN_ENEMY enemy13 = SPAWN_ENEMY._;
        public SPAWN_ENEMY enemy14 = SPAWN_ENEMY._;
        public SPAWN_ENEMY enemy15 = SPAWN_ENEMY._;
        /// <summary>
        /// The count is the position of the last slot that is set, not the number of filled slots.
        /// For example, with only enemy1 and enemy4 set, the count is 4 and m_Enemies becomes
        /// {enemy1, _, _, enemy4}, so the gaps are copied as -1.
        /// </summary>
        public void Ini()
        {
			if(enemy15 != SPAWN_ENEMY._)
			{
				m_EnemyCount = 15;
			}
			else if(enemy14 != SPAWN_ENEMY._)
			{
				m_EnemyCount = 14;
			}
			else if(enemy13 != SPAWN_ENEMY._)
			{
				m_EnemyCount = 13;
			}
			else if(enemy12 != SPAWN_ENEMY._)
			{
				m_EnemyCount = 12;
			}
			else if(enemy11 != SPAWN_ENEMY._)
			{
				m_EnemyCount = 11;
			}
			else if(enemy10 != SPAWN_ENEMY._)
            {
                m_EnemyCount = 10;
			}
			else if(enemy9 != SPAWN_ENEMY._)
            {
                m_EnemyCount = 9;
            }
			else if(enemy8 != SPAWN_ENEMY._)
			{
				m_EnemyCount = 8;
			}
			else if(enemy7 != SPAWN_ENEMY._)
			{
				m_EnemyCount = 7;
			}
			else if(enemy6 != SPAWN_ENEMY._)
			{
				m_EnemyCount = 6;
			}
			else if(enemy5 != SPAWN_ENEMY._)
			{
				m_EnemyCount = 5;
			}
			else if(enemy4 != SPAWN_ENEMY._)
			{
            	m_EnemyCount = 4;
			}
			else if(enemy3 != SPAWN_ENEMY._)
			{
                m_EnemyCount = 3;
			}
			else if(enemy2 != SPAWN_ENEMY._)
			{
				m_EnemyCount = 2;
			}
			else if(enemy1 != SPAWN_ENEMY._)
			{
				m_EnemyCount = 1;
			}
			// Returns without building m_Enemies only when no slot is set and m_EnemyCount was not
			// already positive.
			if(m_EnemyCount <= 0)
				return;
			m_Enemies = new SPAWN_ENEMY[m_EnemyCount];
			int count = 0;
			// Slots are copied in order until count reaches m_EnemyCount, so slots after the last
			// one set are never read.
			m_Enemies[count] = enemy1;
			count++;
			if(count >= m_EnemyCount)
				return;
			m_Enemies[count] = enemy2;
			count++;
			if(count >= m_EnemyCount)
				return;
			m_Enemies[count] = enemy3;
			count++;
			if(count >= m_EnemyCount)
				return;
			m_Enemies[count] = enemy4;
			count++;
			if(count >= m_EnemyCount)
				return;
			m_Enemies[count] = enemy5;
			count++;
			if(count >= m_EnemyCount)
				return;
			m_Enemies[count] = enemy6;
			count++;
			if(count >= m_EnemyCount)
				return;
			m_Enemies[count] = enemy7;
			count++;
			if(count >= m_EnemyCount)
				return;
			m_Enemies[count] = enemy8;
			count++;
			if(count >= m_EnemyCount)
				return;
			m_Enemies[count] = enemy9;
			count++;
			if(count >= m_EnemyCount)
				return;
			m_Enemies[count] = enemy10;
			count++;
			if(count >= m_EnemyCount)
				return;
			m_Enemies[count] = enemy11;
			count++;
			if(count >= m_EnemyCount)
				return;
			m_Enemies[count] = enemy12;
			count++;
			if(count >= m_EnemyCount)
				return;
			m_Enemies[count] = enemy13;
			count++;
			if(count >= m_EnemyCount)
				return;
			m_Enemies[count] = enemy14;
			count++;
			if(count >= m_EnemyCount)
				return;
			m_Enemies[count] = enemy15;
			count++;
			if(count >= m_EnemyCount)
				return;
		}

        protected void IniEnemies()
        {
        }
    }
    /// <summary>
    /// Group given to each spawned enemy through SetGroup.
    /// </summary>
    public ActionBase.PlayerGroupID m_MyGroupID = ActionBase.PlayerGroupID.Red;   

    /// <summary>
    /// When set, Start replaces the inspector waves with a randomly built schedule.
    /// </summary>
    public bool m_Random = false;
    /// <summary>
    /// Overwritten by IniRandomLevel from GameData.m_UnlockBonusLevel. It allows dragon waves from
    /// wave 10 on.
    /// </summary>
    public bool m_HasDargon = false;
    /// <summary>
    /// Added to every wave's upgrade level in random mode.
    /// </summary>
    public int m_RandomLevel = 0;
    /// <summary>
    /// Added only to the upgrade level of the last wave of each block of five (waves 4, 9, 14, and
    /// so on).
    /// </summary>
    public int m_RandomLevelBoss = 0;
    /// <summary>
    /// Offset for the levels of those block-ending waves, rolled once per generation as -1, 0, 1, 2
    /// or 3.
    /// </summary>
    internal int m_RandomBosslVar = 0;
    /// <summary>
    /// Set alongside m_RandomBosslVar; it keeps its previous value when the roll lands between 0.3
    /// and 0.7.
    /// </summary>
    internal int m_RandomEnemyVar = 0;
    /// <summary>
    /// Static, so all spawners share it and it carries over between generations. Each generation
    /// advances it, so spawners initialised one after another get different seeds.
    /// </summary>
    public static int m_RandomSeed = 1;

    /// <summary>
    /// Each prefab must carry an ActionBase component, and the dragon prefabs also a Dragon
    /// component.
    /// </summary>
    public GameObject[] Enemies;

    /// <summary>
    /// Only the first entry is used, as the target of every spawned enemy; an empty array stops
    /// spawning.
    /// </summary>
    public Vector3[] m_TargetPosition;
    [SerializeField] public	EnemyWave[] m_SpawnEnemies;
    /// <summary>
    /// IniRandomLevel indexes m_SpawnEnemies up to this count, so that array must be at least this
    /// long.
    /// </summary>
    [System.NonSerialized] public int m_WaveCount = 0;

	/// <summary>
	/// Wave being spawned, set by ProduceEnemies.
	/// </summary>
	protected int m_CurrentWave;
    protected Transform m_transform;
    /// <summary>
    /// True from ProduceEnemies until the wave's last entry has been handled.
    /// </summary>
    protected bool m_startSpawn = false;
    /// <summary>
    /// Countdown in seconds to the next spawn.
    /// </summary>
    protected float m_timer = 0;
    /// <summary>
    /// Last dragon head spawned; later dragon segments attach to it.
    /// </summary>
    protected Dragon m_DragonHead = null;
    /// <summary>
    /// Most recently spawned dragon piece, used as the parent of the next segment.
    /// </summary>
    protected Dragon m_CurrentDragon = null;


    // Use this for initialization
    void Start()
    {
        m_transform = transform;
        // The wave count must be read before IniRandomLevel runs, because that method loops over
        // it.
        m_WaveCount = BattleManager.Inst.m_WaveTimer.Length;
        // Ini runs for every wave even in random mode, where IniRandomLevel then overwrites the
        // lists it built.
        for (int i = 0; i < m_SpawnEnemies.Length; i++)
        {
            m_SpawnEnemies[i].Ini();
        }
        if(m_SpawnEnemies.Length > 0)
            m_timer = m_SpawnEnemies[0].m_StartTime;
        IniRandomLevel();
    }

    /// <summary>
    /// Rebuilds waves 0 to m_WaveCount-1 from Unity's random generator, setting each wave's level,
    /// spawn period, size and the kind of every entry. The last wave of each block of five gets
    /// boss or dragon entries.
    /// </summary>
    void IniRandomLevel()
    {
       if (!m_Random)
            return;
        // The seed mixes the shared static seed with the player's gold, so the same seed and gold
        // give the same schedule.
        Random.seed = m_RandomSeed + GameData.Gold;
        // Dragon waves are allowed whenever the bonus level value is 0 or more.
        if (GameData.m_UnlockBonusLevel >= 0)
        {
            m_HasDargon = true;
        }
        else
            m_HasDargon = false;
        // Advances the shared seed so the next spawner gets a different sequence.
        m_RandomSeed += (int)(1000.0f * Random.value);
        int enemyNeed = 0;
        int Splitter = 1;
        // More spawners mean smaller waves per spawner. One spawner adds 5 to each wave's size
        // offset, two subtract 1 and three subtract 2. Splitter records the spawner count and
        // stays 1 for four or more.
        if (BattleManager.Inst.m_Spawners.Length == 1)
        {
            enemyNeed += 5;
        }
        else if (BattleManager.Inst.m_Spawners.Length == 2)
        {
            enemyNeed--;
            Splitter = 2;
        }
        else if (BattleManager.Inst.m_Spawners.Length == 3)
        {
            enemyNeed -= 2;
            Splitter = 3;
        }
        int waveCount = m_WaveCount;
        // One roll for the whole schedule sets the boss-level offset: above 0.9 gives 2, above 0.7
        // gives 1, above 0.3 gives 0, above 0.1 gives -1, and 0.1 or less gives 3.
        float randValue = Random.value;
        if (randValue > 0.90f)
        {
            m_RandomBosslVar = 2;
            m_RandomEnemyVar = 2;
        }
        else if (randValue > 0.70f)
        {
            m_RandomBosslVar = 1;
            m_RandomEnemyVar = 1;
        }
        else if (randValue > 0.3f)
        {
            m_RandomBosslVar = 0;
        }
        else if (randValue > 0.1f)
        {
            m_RandomBosslVar = -1;
            m_RandomEnemyVar = -1;
        }
        else
        {
            m_RandomBosslVar = 3;
            m_RandomEnemyVar = 3;
        }
        for (int i = 0; i < waveCount; i++)
        {
            m_RandomSeed += (int)(1000.0f * Random.value);
            int enemyCount = 15;
            int upgradeLevel = i;
            // Default spawn period is 2 seconds; later bands use 2.5 seconds.
            m_SpawnEnemies[i].m_TimePeriod = 2.0f;
            // Each block of five waves has its own base-level formula and size. Its last wave
            // holds 5 entries, spawns every 4 seconds and has its level shifted by the boss
            // offsets. Example with m_RandomLevel 0 and offsets 0: wave 3 has level 3*2+2 = 8 and
            // 4 entries, and wave 4 has 4*2+2-1 = 9 and 5 entries.
            if (i <= 4)
            {
                upgradeLevel = i * 2 + 2 + m_RandomLevel;
                enemyCount = 4;
                if (i == 4)
                {
                    enemyCount = 5;
                    upgradeLevel += m_RandomBosslVar + m_RandomLevelBoss - 1;
                    m_SpawnEnemies[i].m_TimePeriod = 4.0f;
                }
            }
            else if (i > 4 && i <= 9)
            {
                upgradeLevel = i * 2 + 5 + m_RandomLevel;
                enemyCount = 5;
                if (i == 9)
                {
                    enemyCount = 5;
                    upgradeLevel += m_RandomBosslVar + m_RandomLevelBoss - 2;
                    m_SpawnEnemies[i].m_TimePeriod = 4.0f;
                }
            }
            else if (i > 9 && i <= 14)
            {
                upgradeLevel = i * 2 + 7 + m_RandomLevel;
                enemyCount = 7;
                if (i == 14)
                {
                    enemyCount = 5;
                    upgradeLevel += m_RandomBosslVar + m_RandomLevelBoss - 2;
                    m_SpawnEnemies[i].m_TimePeriod = 4.0f;
                }
            }
            else if (i > 14 && i <= 19)
            {
                upgradeLevel = i * 2 + 3 + m_RandomLevel;
                enemyCount = 8;
                m_SpawnEnemies[i].m_TimePeriod = 2.5f;
                if (i == 19)
                {
                    enemyCount = 5;
                    upgradeLevel += m_RandomBosslVar + m_RandomLevelBoss - 2;
                    m_SpawnEnemies[i].m_TimePeriod = 4.0f;
                }      
            }
            else if (i > 19 && i <= 24)
            {
                // From wave 20 the level grows by 1 per wave instead of 2. For example, wave 20
                // gets 20+18 = 38 plus m_RandomLevel.
                upgradeLevel = i + 18 + m_RandomLevel;
                enemyCount = 12;
                m_SpawnEnemies[i].m_TimePeriod = 2.5f;
                if (i == 24)
                {
                    enemyCount = 5;
                    upgradeLevel += m_RandomBosslVar + m_RandomLevelBoss - 3;
                    m_SpawnEnemies[i].m_TimePeriod = 4.0f;
                }
                    
            }
            else if (i > 24 && i <= 29)
            {
                upgradeLevel = i + 20 + m_RandomLevel;
                enemyCount = 12;
                m_SpawnEnemies[i].m_TimePeriod = 2.5f;
                if (i == 29)
                {
                    enemyCount = 5;
                    upgradeLevel += m_RandomBosslVar + m_RandomLevelBoss - 3;
                    m_SpawnEnemies[i].m_TimePeriod = 4.0f;
                }
            }
            else if (i > 29 && i <= 34)
            {
                upgradeLevel = i + 15 + m_RandomLevel;
                enemyCount = 12;
                m_SpawnEnemies[i].m_TimePeriod = 2.5f;
                if (i == 34)
                {
                    enemyCount = 5;
                    upgradeLevel += m_RandomBosslVar + m_RandomLevelBoss - 2;
                    m_SpawnEnemies[i].m_TimePeriod = 4.0f;
                }
                    
            }
            else
            {
                // Every wave from 35 on uses this band, and only wave 39 gets the block-ending
                // settings.
                upgradeLevel = i + 15 + m_RandomLevel;
                enemyCount = 15;
                m_SpawnEnemies[i].m_TimePeriod = 2.5f;
                if (i == 39)
                {
                    enemyCount = 5;
                    upgradeLevel += m_RandomBosslVar + m_RandomLevelBoss - 2;
                    m_SpawnEnemies[i].m_TimePeriod = 4.0f;
                }
            }
            // Random.value - 0.5 lies in [-0.5, 0.5], and times 5 that is [-2.5, 2.5]; truncating
            // toward zero gives -2 to 2, and then the spawner offset is added. For example, with
            // one spawner a roll of 0.9 gives (int)2.0 = 2, plus 5 makes 7.
            int randVar = (int)((Random.value - 0.5f) * 5) + enemyNeed;
            // The offset is capped by wave size: -2 to 2 for waves of 5 or fewer, -2 to 4 for
            // waves of up to 10, and only a floor of -2 above that.
            if (enemyCount <= 5)
            {
                if (randVar > 2)
                    randVar = 2;
                else if (randVar < -2)
                    randVar = -2;
            }
            else if (enemyCount <= 10)
            {
                if (randVar > 4)
                    randVar = 4;
                else if (randVar < -2)
                    randVar = -2;
            }
            else if (enemyCount >= 10)
            {
                if (randVar < -2)
                    randVar = -2;
            }
            // For example, a block-ending wave of 5 with an offset of 7 capped to 2 gets 7
            // entries.
            enemyCount += randVar;
            if (enemyCount < 1)
                enemyCount = 1;
            Debug.Log("enemy count:" + enemyCount);
            m_SpawnEnemies[i].m_UpgradeLevel = upgradeLevel;
            // Number of boss entries placed at the end of a block-ending wave.
            int dragonCount = 1;
            float dragonRand = Random.value;
            // From wave 10, a roll of 0.3 or less gives two bosses and a level 1 higher; with
            // three spawners it gives one boss and a level 2 higher instead. The level bonus
            // applies to any wave that wins the roll, not just block-ending ones.
            if (dragonRand <= 0.3f && i > 9)
            {
                dragonCount = 2;
                if (Splitter == 3)
                {
                    dragonCount = 1;
                    m_SpawnEnemies[i].m_UpgradeLevel += 2;
                }
                else
                {
                    dragonCount = 2;
                    m_SpawnEnemies[i].m_UpgradeLevel += 1;
                }
            }
            else if (dragonRand <= 0.8f && i > 20 && Splitter == 1)
            {
            }
            // From wave 10, when dragons are allowed, a roll above 0.9 (lowered by 0.15 from level
            // 56 on and by 0.1 after wave 24) resizes the wave to 7 entries before wave 20 or 12
            // after, plus the offset, with a minimum of 7. For example, wave 29 at level 56 needs
            // a roll above 0.65. Any wave can be resized this way, but only block-ending waves are
            // filled with dragon pieces.
            bool hasDargon = false;
            if (m_HasDargon && i >= 10)
            {
                float needDargon = Random.value;
                float dargonCondition = 0.90f;
                if (GameManager.LevelNum >= 56)
                    dargonCondition -= 0.15f;
                if (i > 24)
                    dargonCondition -= 0.1f;
                if (needDargon > dargonCondition)
                {
                    if (i < 20)
                        enemyCount = 7;
                    else
                        enemyCount = 12;
                    enemyCount += randVar;
                    if (enemyCount < 7)
                        enemyCount = 7;
                    hasDargon = true;
                }
            }
            // Clamped to the range 1 to 15 before the list is allocated.
            if (enemyCount > EnemyWave.MAX_ENEMY)
            {
                enemyCount = EnemyWave.MAX_ENEMY;
            }
            else if (enemyCount <= 0)
                enemyCount = 1;
            m_SpawnEnemies[i].m_Enemies = new SPAWN_ENEMY[enemyCount];
            m_SpawnEnemies[i].m_EnemyCount = enemyCount;
            bool HasFly = false;
            // Negative levels are raised to 0.
            if (m_SpawnEnemies[i].m_UpgradeLevel < 0)
            {
                m_SpawnEnemies[i].m_UpgradeLevel = 0;
            }
            // Each entry starts as BASIC1, and then one branch picks its kind: a dragon wave, the
            // boss tail of a block-ending wave, the first five entries, or the rest.
            for (int j = 0; j < enemyCount; j++)
            {
                m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.BASIC1;
                // Dragon layout: the head goes first and the tail last. Dragon2 goes at index 2
                // (with 5 or more entries) and at count-3 (with 7 or more), and Dragon3 fills the
                // rest. For example, 7 entries give Head, Dragon3, Dragon2, Dragon3, Dragon2,
                // Dragon3, Dragon4.
                if ((i + 1) % 5 == 0 && hasDargon)
                {
                    if (j == 0)
                    {
                        m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.DragonHead;
                    }
                    else if (j == enemyCount - 1)
                    {
                        m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Dragon4;
                    }
                    
                    else if ((j == enemyCount - 3 && enemyCount >=7)
                        ||(j == 2 && enemyCount >= 5))
                    {
                        m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Dragon2;
                    }
                    else
                        m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Dragon3;
                }
                else if(i != 0 && j >= enemyCount - dragonCount && (i + 1) % 5 == 0)
                {
                    float randEnemy = Random.value;
                    if (i <= 9)
                    {
                        if (randEnemy <= 0.4f || GameData.GetUnlockLevel() < 12)
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Boss1;
                        else if (randEnemy <= 0.7f)
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.FrogKing;
                        else
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Boss2;
                    }
                    else if (i <= 19 && GameData.GetUnlockLevel() > 22)
                    {
                        if (randEnemy <= 0.4f)
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.FlyKing;
                        else if (randEnemy <= 0.7f || GameData.m_UnlockBonusLevel <= 0)
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Boss3;
                        else
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Boss4;
                    }
                    else
                    {
                        // A second roll chooses within the group: below 0.3 gives Boss1, below 0.7
                        // gives Boss2 and otherwise FrogKing. In the last group, the same roll
                        // decides between Boss3 and Boss4.
                        float randBoss = Random.value;
                        if (randEnemy < 0.3f && GameData.GetUnlockLevel() > 12)
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.FlyKing;
                        else if (randEnemy < 0.7f || GameData.GetUnlockLevel() < 22)
                        {
                            if (randBoss < 0.3f)
                                m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Boss1;
                            else if (randBoss < 0.7f)
                                m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Boss2;
                            else if (randBoss < 1.0f)
                                m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.FrogKing;
                        }
                        else if (randBoss < 0.5f || GameData.m_UnlockBonusLevel <= 0)
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Boss3;
                        else
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Boss4;
                    }
                }
                else if (j < 5)
                {
                    // The first five entries are basic kinds. From wave 11, a third roll above 0.7
                    // turns the first two groups into flyers, and from wave 5 the third group
                    // becomes Fly1 when the second roll is 0.3 or less.
                    float randBasic = Random.value;
                    float randBasic2 = Random.value;
                    float randBasic3 = Random.value;
                    if (randBasic < 0.4f)
                    {
                        if (i > 10 && randBasic3 > 0.7f)
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Fly1;
                        else if (randBasic2 > 0.3f)
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.BASIC1;
                        else
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.BASIC4;
                    }
                    else if (randBasic < 0.7f)
                    {
                        if (i > 10 && randBasic3 > 0.7f)
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Fly2;
                        else if (randBasic2 > 0.3f)
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.BASIC2;
                        else
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.BASIC5;
                    }
                    else if (randBasic <= 1.0f)
                    {
                        if (randBasic2 > 0.3f || i < 5)
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.BASIC3;
                        else
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Fly1;
                    }
                }
                else if (j >= 5)
                {
                    float randMiddle = Random.value;
                    float randMiddle2 = Random.value;
                    // Entries from index 5 on become flyers, from wave 5, when the second roll is
                    // at or below cond. That threshold rises from 0.30 to 0.40 at wave 9 and to
                    // 0.55 at wave 19.
                    float cond = 0.30f;
                    if (i >= 9)
                        cond = 0.40f;
                    if (i >= 19)
                        cond = 0.55f;
                    if (randMiddle < 0.25f)
                    {
                        // Once a Fly3 has been placed, HasFly makes later flyer picks in the first
                        // two groups give Fly3 as well.
                        if (randMiddle2 > cond || i < 5)
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Middle1;
                        else if (HasFly)
                        {
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Fly3;
                        }
                        else
                        {
                            float randFly = Random.value;
                            if (randFly >= 0.4f)
                            {
                                if (j <= 8)
                                    m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Fly4;
                                else
                                {
                                    m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Fly3;
                                    HasFly = true;
                                }
                            }
                            else
                            {
                                if (j <= 8)
                                    m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Fly5;
                                else
                                {
                                    m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Fly3;
                                    HasFly = true;
                                }
                            }
                        }
                    }
                    else if (randMiddle < 0.5f || GameData.GetUnlockLevel() < 8)
                    {
                        if (randMiddle2 > cond || i < 5)
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Middle2;
                        else if (HasFly)
                        {
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Fly3;
                        }
                        else if (j <= 8 || GameData.GetUnlockLevel() < 12)
                        {
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Fly2;
                        }
                        else
                        {
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Fly3;
                            HasFly = true;
                        }
                    }
                    else if (randMiddle < 0.75f || GameData.GetUnlockLevel() < 12)
                    {
                        // In this group and the next, flyers only replace entries past index 8.
                        if (randMiddle2 > cond || i < 5 || j <= 8)
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Middle3;
                        else
                        {
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Fly3;
                            HasFly = true;
                        }
                    }
                    else if (randMiddle <= 1)
                    {
                        if (randMiddle2 > cond || i < 5 || j <= 8)
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Middle4;
                        else
                        {
                            m_SpawnEnemies[i].m_Enemies[j] = SPAWN_ENEMY.Fly3;
                            HasFly = true;
                        }
                    }

                }
            }
        }

    }

	// Update is called once per frame
    void Update()
    {
        // Spawning needs the main game state, a started wave, time not stopped and a target;
        // otherwise even the countdown pauses.
        if (!GameManager.Inst.m_State.IsState(GameManager.MAIN.Instance) || !m_startSpawn)
            return;
        if (PlayerController.Inst.m_IsTimeStop)
            return;
        if (m_TargetPosition.Length <= 0)
            return;
        if (m_timer > 0)
        {
            m_timer -= Time.deltaTime;
        }
        int sp_enemy = 0;
        // At most one enemy spawns per frame, when the timer runs out; the next delay is set right
        // after.
        if(m_timer <= 0)
        {
            int currentWave = m_CurrentWave;
            // Past the last wave or for an empty wave this returns each frame, leaving
            // m_startSpawn true.
            if (currentWave >= m_WaveCount || m_SpawnEnemies[currentWave].m_EnemyCount <= 0)
            {
                return;
            }
            // m_Counter is below the list length here, because the previous spawn ends the wave
            // once the counter reaches the end.
            sp_enemy = (int)m_SpawnEnemies[currentWave].m_Enemies[m_SpawnEnemies[currentWave].m_Counter];
            bool isDragon = false;
            bool isHead = false;
            // An out-of-range prefab index or a value of -1 is skipped: it still advances the
            // counter and tells BattleManager that one expected enemy will not come.
            if (m_SpawnEnemies[currentWave].m_Enemies.Length > 0 
                && sp_enemy < Enemies.Length && sp_enemy >=0)
            {
                // The enemy spawns at this object's position and rotation and receives its group,
                // manager, this spawner, the target and the wave level. Its m_Cost is added to
                // GameManager's m_GameMeat.
                GameObject go = (GameObject)GameObject.Instantiate(Enemies[sp_enemy], m_transform.position, m_transform.rotation);
                ActionBase act = go.GetComponent<ActionBase>();
                act.SetGroup(m_MyGroupID);
                act.m_BattleManager = BattleManager.Inst;
                act.m_Spawner = this;
                act.SetTargetPos(m_TargetPosition[0]);
                int level = m_SpawnEnemies[currentWave].m_UpgradeLevel;
                act.UpgradLevel(level);
                m_SpawnEnemies[currentWave].m_Counter++;
                GameManager.Inst.m_GameMeat += act.m_Cost;
                // Dragon pieces are chained in spawn order: a head starts a new chain, and each
                // later segment gets that head, the previous piece as its parent, and registration
                // as a child of the head.
                if (act.m_enemyID == ActionBase.EnemyID.Dragon)
                {
                    isDragon = true;
                    Dragon dargon = go.GetComponent<Dragon>();
                    if (dargon.m_IsHead)
                    {
                        m_DragonHead = dargon;
                        m_CurrentDragon = dargon;
                        isHead = true;
                    }
                    else
                    {
                        dargon.SetHead(m_DragonHead);
                        dargon.SetParent(m_CurrentDragon);
                        if(m_DragonHead != null)
                            m_DragonHead.AddChildern(dargon);
                        m_CurrentDragon = dargon;
                    }
                }
            }
            else
            {
                m_SpawnEnemies[currentWave].m_Counter++;
                BattleManager.Inst.RemoveEnemy();
            }
            // Between dragon pieces (the next entry is 21 to 24) the delay is 2.1 s after a head
            // and 1.7 s after a segment; otherwise it is the wave's period.
            if (m_SpawnEnemies[currentWave].m_Counter < m_SpawnEnemies[currentWave].m_Enemies.Length)
            {
                sp_enemy = (int)m_SpawnEnemies[currentWave].m_Enemies[m_SpawnEnemies[currentWave].m_Counter];
                if (isDragon && sp_enemy > 20 && sp_enemy < 25)
                {
                    if (isHead)
                        m_timer = 2.1f;
                    else
                        m_timer = 1.7f;
                }
                else
                    m_timer = m_SpawnEnemies[currentWave].m_TimePeriod;
            }
            else
            {
                // When the wave is done, spawning stops and the timer is preloaded with the next
                // wave's start delay, which only counts down once ProduceEnemies starts that wave.
                m_startSpawn = false;
                int next = currentWave + 1;
                if (next < m_SpawnEnemies.Length)
                {
                    m_timer = m_SpawnEnemies[next].m_StartTime;
                }
                else
                {
                    m_timer = 0;
                }
            }
        }
     
    }

    /// <summary>
    /// Starts the given wave from its first entry, or does nothing when the wave is at or past
    /// m_WaveCount. The timer is not reset here, so the first spawn waits for whatever time remains
    /// on it.
    /// </summary>
    public void ProduceEnemies(int wave)
    {
        if (wave >= m_WaveCount)
            return;
        m_CurrentWave = wave;
        m_SpawnEnemies[wave].m_Counter = 0;
        m_startSpawn = true;
    }

    void OnDrawGizmos()
    {
        // Shows the Enemy.tif icon at the spawner in the editor's scene view.
        Gizmos.DrawIcon(transform.position, "Enemy.tif");
    }
}
