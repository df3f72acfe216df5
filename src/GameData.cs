/*
 * Holds the game's progress, settings, user list and a snapshot of an unfinished battle as static
 * fields, and saves them to two binary files under Application.persistentDataPath: a shared list
 * of users and one game file per user. ReadUserData sets IsInitialized, resets every field through
 * IniAllData and then loads the user list. That list also supplies UserName, which ReadGameData
 * uses to pick the file to read. The unlock, score and shop methods change the fields in memory,
 * and TraceBattleData copies the live battle into the Activ* arrays before SaveGameData writes
 * everything out. Each reader must take fields in exactly the order its writer put them down.
 */
using UnityEngine;

public static class GameData
{
    public enum LanguageID : int
    {
        Chinese,
        English
    }
    /// <summary>
    /// The numeric values (Melee 0 … TimeStop 14, NULL 15, MEAT 16, DragonWarrior 17, Sparkle 18,
    /// Dark 19) index AllGuardItems, so Dark is the last slot MAX_ITEMS allows. The first fifteen
    /// line up with KeyID, which UnlockNewKey relies on when it casts a key to an item.
    /// </summary>
    public enum ItemMapID : int
    {
        Melee,
        LongRange,
        BeastMaster,
        Spear,
        Wizard,

        Giant,
        Wolf,
        Frog,
        Fly,

        Stone,
        Bomb,

        Box,

        Trap_Land,
        Trap_Poision,

        TimeStop,

        NULL,
        MEAT,

        DragonWarrior,
        Sparkle,
        Dark

    };


    /// <summary>
    /// One saved battle object. TraceBattleData sets typeid to 0 for toolbar buttons, 1 for guards
    /// and 2 for attacks, and fills only the fields that kind needs. typeid itself is never written
    /// to the file, so records rebuilt by ReadGameData keep typeid 0.
    /// </summary>
    public class BattleObjectData
    {
        public int typeid;

        public ItemMapID itemid = ItemMapID.NULL;

        public int level = 1;

        public float m_timer;

        public bool isFreeze = false;

        public float tx;
        public float ty;
        public float tz;

        public float roty;
        public bool isSleep;
        public float sleepTimer;
        public int weakcounter;
    };

    public enum CupID : int
    {
        Cup1st,
        Cup2nd,
        Cup3rd
    }

    /// <summary>
    /// Values index KeyLists: items 0–14, shop keys MeleeWeaponV2 15 through ItemBox3 31, then
    /// camps, menus, arcade modes 40–47, gold rewards 48–50 and Dark 51. That leaves spare room
    /// below MAX_KEYS.
    /// </summary>
    public enum KeyID : int
    {
        Melee,
        LongRange,
        BeastMaster,
        Spear,
        Wizard,

        Giant,
        Wolf,
        Frog,
        Fly,

        Stone,
        Bomb,

        Box,

        Trap_Land,
        Trap_Poision,

        TimeStop,

        MeleeWeaponV2,
        MeleeWeaponV3,

        ArrowWeaponV2,
        ArrowWeaponV3,

        BeastMasterWeaponV2,
        BeastMasterWeaponV3,

        SpearWeaponV2,
        SpearWeaponV3,

        GaintWeaponV2,
        GaintWeaponV3,

        WizardWeaponV2,

        WolfSkill,
        WaterSkill,

        FlySkill,

        ItemBox1,
        ItemBox2,
        ItemBox3,

        SoldierCamp,
        MonsterCamp,

        Shop,
        Gallery,

        Achievment,
        EditableSoldier,

        BattleLv2,
        BattleLv3,

        ArcadeMode1,
        ArcadeMode2,
        ArcadeMode3,
        ArcadeMode4,
        ArcadeMode5,
        ArcadeMode6,
        ArcadeMode7,
        ArcadeMode8,


        GoldLv1,
        GoldLv2,
        GoldLv3,

        Dark
    }

    /// <summary>
    /// Twenty-one members, matching MaxShopItems; values index PurchasedShopItems. MeleeWeaponV2
    /// through ItemBox3 (0–16) map onto KeyID 15–31 by adding 15.
    /// </summary>
    public enum ShopItemID : int
    {
        MeleeWeaponV2,
        MeleeWeaponV3,

        ArrowWeaponV2,
        ArrowWeaponV3,

        BeastMasterWeaponV2,
        BeastMasterWeaponV3,

        SpearWeaponV2,
        SpearWeaponV3,

        GaintWeaponV2,
        GaintWeaponV3,

        WizardWeaponV2,

        WolfSkill,
        WaterSkill,
        FlySkill,

        ItemBox1,
        ItemBox2,
        ItemBox3,

        DragonWeaponV2,
        DragonWeaponV3,
        DarkSkillWeaponV1,
        DarkSkillWeaponV2
    }

    public const string USERFILE = "A8UserAccount.dat";

    /// <summary>
    /// Capacity of the parallel user arrays. AddNewUser stops adding at this count and ReadUserData
    /// rejects a list longer than it.
    /// </summary>
    public const int MAXUSER = 15;

    public static bool DEBUG = false;

    public const string DATAFILENAME = "A8WildmanWar";

    /// <summary>
    /// Written first in both files. ReadGameData uses the stored value to choose the read key (3
    /// and above) and to decide whether the bonus level (4 and above) and the tower level and seed
    /// (5 and above) are present.
    /// </summary>
    public const short VERSION = 5;    /// Update Level

    /// <summary>
    /// Level indices split as 0–31 (GetLevelStars), 32–41 (GetFirDragonStars) and 42–57
    /// (GetTowerStars). SetUnlockLevel derives the tower start as MAX_LEVELS - 16 = 42.
    /// </summary>
    public const int MAX_LEVELS = 58;   /// Update Level

    /// <summary>
    /// Equals the number of ItemMapID members, so every item id is a valid AllGuardItems index.
    /// </summary>
    public const int MAX_ITEMS = 20;

    /// <summary>
    /// Length of ActivGuardItems. MaxActivItemSlot starts at 5 and the three item boxes raise it to
    /// exactly this value.
    /// </summary>
    public const int MAXACTIVIITEMSLOTS = 8;

    public const int MAX_KEYS = 60;     /// Update Level

    /// <summary>
    /// Filled from SystemInfo.deviceUniqueIdentifier by IniAllData and appended to the game file's
    /// stream key, so a version 3+ game file is read with the id of the device that wrote it.
    /// </summary>
    public static string udid = string.Empty;
    /// <summary>
    /// Set by ReadUserData. While false, SaveUserData, SaveGameData and TraceBattleData return
    /// without doing anything.
    /// </summary>
    public static bool IsInitialized = false;

    public static int IsLiteVersion = 0;

    public static int GameMode = 1;

    /// Present Multi-User Data
    public static int UserCount = 0;

    /// <summary>
    /// Parallel arrays: entry i of each belongs to the same user, and only indices below UserCount
    /// are meaningful.
    /// </summary>
    public static string[] UserNames = new string[MAXUSER];
    public static int[] UserHiscores = new int[MAXUSER];

    public static int[] UserArcadeScores = new int[MAXUSER];

    /// <summary>
    /// Written to the game file, but ReadGameData reads that value into a local and drops it, so
    /// this field keeps its in-memory value across a load.
    /// </summary>
    public static short Language = 0;

    /// <summary>
    /// Name of the logged-in user, and the suffix of the game file name; empty means no user is
    /// logged in.
    /// </summary>
    public static string UserName = string.Empty;

    public static int Gold = 0;

    /// User in Settings
    public static int m_UnlockLevel = 0;

    /// <summary>
    /// A negative value means the section is locked. SetUnlockLevel then never raises it and
    /// IsUnlockShopItem reports the dragon weapons locked; both start working once it is 0 or more.
    /// </summary>
    public static int m_UnlockBonusLevel = -1;

    /// <summary>
    /// Same rule as m_UnlockBonusLevel, for the tower levels and the dark skill shop items.
    /// </summary>
    public static int m_UnlockTowerLevel = -1;

    /// Adventure Game
    public static int[] HiScores = new int[MAX_LEVELS];
    public static int[] Star = new int[MAX_LEVELS];

    /// <summary>
    /// The current user's total. SaveUserData recomputes it before writing, and ReadUserData loads
    /// the stored total.
    /// </summary>
    public static int HiScore = 0;

    public static int ArcadeHiscore = 0;

    public static int TowerHiscore = 0;

    /// Map Finder
    public static float LastLevelPosX = -11f;
    public static float LastLevelPosY = -2f;

    /// Setttings

    public static bool EnableSound = true;
    public static bool EnableMusic = true;


    /// Prod list
    public const int GuardItemCount = 15;

    /// All Prod list
    public static int[] AllGuardItems;
    public static int AllGuardItemCount = 0;

    /// <summary>
    /// The battle toolbar. Only the first ActivGuardItemCount entries are used, and the array is
    /// reallocated by IniGuardItemToolbar and ReadGameData.
    /// </summary>
    public static ItemMapID[] ActivGuardItems;
    public static int ActivGuardItemCount = 1;

    /// <summary>
    /// Usable toolbar slots, never raised past MAXACTIVIITEMSLOTS by the shown code (5 plus one per
    /// item box).
    /// </summary>
    public static int MaxActivItemSlot = 5;

    /// <summary>
    /// One byte per KeyID, nonzero meaning unlocked. It stays null until IniKeyList runs, so the
    /// key methods need IniAllData first.
    /// </summary>
    public static byte[] KeyLists;

    public const int MaxShopItems = 21;

    /// <summary>
    /// One byte per ShopItemID, nonzero meaning bought.
    /// </summary>
    public static byte[] PurchasedShopItems;

    public const int MaxCups = 22;

    /// <summary>
    /// Targets set by IniData and never saved. CupState holds the per-cup progress, and that is
    /// saved.
    /// </summary>
    public static int[] CupMaxCount = new int[MaxCups];

    public static int[] CupState = new int[MaxCups];

    ///--------------------------------------------------
    /// Battle Continue
    ///--------------------------------------------------
    public static int IsContinue = 0;

    public static int LevelNumber = 1;

    public static int LevelLife = 50;

    public static int WaveNumber = 0;

    public static int Score = 0;

    public static int Meat = 0;

    public static int ActivButtonCount = 0;

    public static BattleObjectData[] ActivBattleButtons;

    public static int ActivBattleGuardCount = 0;

    public static BattleObjectData[] ActivBattleGuards;

    public static int ActivBattleAttackCount = 0;

    public static BattleObjectData[] ActivBattleAttacks;

    /// -------------------------------------------------
    /// Save and Load Battle Data
    /// -------------------------------------------------
    public static void TraceBattleData()
    {
        // Nothing is recorded before user data has been read, matching the save guards.
        if( IsInitialized == false )
        {
            return;
        }

        // Arcade battles are never recorded. IsContinue and the arrays keep whatever an earlier
        // snapshot left in them.
        if (PlayerController.Inst.m_ArcadePlayMode == true)
        {
            return;
        }

        IsContinue = 1;

        LevelNumber = GameManager.LevelNum;

        LevelLife = (int)PlayerController.Inst.m_Life;

        WaveNumber = BattleManager.Inst.m_CurrentWave;

        Score = PlayerController.Inst.m_Score;

        Meat = PlayerController.Inst.m_Meat;


        /// Save Buttons
        ActivButtonCount = PlayerController.Inst.m_Buttons.Count;

        // A new array is built on each call, sized to the toolbar's current button count, so the
        // previous snapshot is dropped.
        ActivBattleButtons = new BattleObjectData[ActivButtonCount];

        for (int i = 0; i < ActivButtonCount; ++i)
        {
            ActivBattleButtons[i] = new BattleObjectData();

            ActivBattleButtons[i].typeid = 0;

            // Every entry of m_Buttons is cast to GUIButtonItem; an entry of another type throws
            // InvalidCastException.
            ActivBattleButtons[i].itemid = ((GUIButtonItem)(PlayerController.Inst.m_Buttons[i])).m_ItemID;

            ActivBattleButtons[i].m_timer = ((GUIButtonItem)(PlayerController.Inst.m_Buttons[i])).GetFreezeTimer();

            ActivBattleButtons[i].isFreeze = ((GUIButtonItem)(PlayerController.Inst.m_Buttons[i])).IsFreeze();
            
        }


        /// Save Battle Guards
        ActivBattleGuardCount = 0;

        for (int i = 0; i < ActorManager.Inst.actorList.Count; ++i)
        {
            ActionBase actor = (ActionBase)ActorManager.Inst.actorList[i];

            // Actors whose m_SoldierType is negative or NULL are not guards and are left out.
            if (actor.m_SoldierType < 0 || actor.m_SoldierType == ItemMapID.NULL)
            {
                continue;
            }

            ActivBattleGuardCount++;
        }

        // Write index for the second pass; it ends equal to ActivBattleGuardCount.
        int count = 0;

        ActivBattleGuards = new BattleObjectData[ActivBattleGuardCount];

        for (int i = 0; i < ActorManager.Inst.actorList.Count; ++i)
        {
            ActionBase actor = (ActionBase)ActorManager.Inst.actorList[i];

            if (actor.m_SoldierType < 0 || actor.m_SoldierType == ItemMapID.NULL)
            {
                continue;
            }

            ActivBattleGuards[count] = new BattleObjectData();

            ActivBattleGuards[count].typeid = 1;

            ActivBattleGuards[count].itemid = actor.m_SoldierType;

            ActivBattleGuards[count].level = actor.m_Lv;

            ActivBattleGuards[count].tx = actor.m_Transform.position.x;

            ActivBattleGuards[count].ty = actor.m_Transform.position.y;

            ActivBattleGuards[count].tz = actor.m_Transform.position.z;

            // Only the rotation around y is kept; tilt around x and z is not restored.
            ActivBattleGuards[count].roty = actor.m_Transform.eulerAngles.y;

            ActivBattleGuards[count].isSleep = actor.m_sleepEffects.m_IsSleep;

            ActivBattleGuards[count].sleepTimer = actor.m_sleepEffects.m_sleepTimer;

            ActivBattleGuards[count].weakcounter = actor.m_weakCounter;

            count++;
        }

        /// Save Battle Attack
        
        ActivBattleAttackCount = ActorManager.Inst.itemList.Count;

        ActivBattleAttacks = new BattleObjectData[ActivBattleAttackCount];

        for (int i = 0; i < ActivBattleAttackCount; ++i)
        {
            ActivBattleAttacks[i] = new BattleObjectData();

            AttackObject attackitem = (AttackObject)ActorManager.Inst.itemList[i];

            ActivBattleAttacks[i].typeid = 2;

            ActivBattleAttacks[i].itemid = attackitem.TYPEID;

            ActivBattleAttacks[i].tx = attackitem.m_Transform.position.x;

            ActivBattleAttacks[i].ty = attackitem.m_Transform.position.y;

            ActivBattleAttacks[i].tz = attackitem.m_Transform.position.z;

            ActivBattleAttacks[i].m_timer = attackitem.m_LifeTime;

        }
    }


    /// -------------------------------------------------

    public static void IniAllData()
    {
        // udid must be set before any game save, because SaveGameData appends it to the stream
        // key.
        udid = SystemInfo.deviceUniqueIdentifier;

        // Resets scalars, scores and cups first, then rebuilds the key, toolbar, item and shop
        // arrays. Each Ini call allocates new arrays, so references taken earlier no longer track
        // the live data.
        IniData();
        IniKeyList();
        IniGuardItemToolbar();
        IniGuardItemLib();
        IniShopItems();
    }

    /// User List is All Users , UserName is Current Userlogined
    public static void IniUserData()
    {
        // Clears the user list and current user in memory only; files are untouched until a save.
        UserCount = 0;

        UserNames = new string[MAXUSER];
        UserHiscores = new int[MAXUSER];
        UserArcadeScores = new int[MAXUSER];

        UserName = string.Empty;

        HiScore = 0;

        ArcadeHiscore = 0;
    }

    public static void IniData()
    {
        Gold = 0;

        if( DEBUG == true )
        {
            // Debug builds start with 99999 gold instead of 0.
            Gold = 99999;
        }

        /// User in Settings
        m_UnlockLevel = 0;

        m_UnlockBonusLevel = -1;

        m_UnlockTowerLevel = -1;

        
        /// Map Finder
        LastLevelPosX = -11f;
        LastLevelPosY = -2f;

        /// Setttings

        EnableSound = true;
        EnableMusic = true;

        /// Game Scores
        for (int level = 0; level < MAX_LEVELS; ++level)
        {
            HiScores[level] = 0;

            Star[level] = 0;
        }


        /// Cup
        CupMaxCount[(int)CupID.Cup1st] = 32;
        CupMaxCount[(int)CupID.Cup2nd] = 20;
        CupMaxCount[(int)CupID.Cup3rd] = 96;

        CupMaxCount[3] = 10;
        CupMaxCount[4] = 8;
        CupMaxCount[5] = 2000;
        CupMaxCount[6] = 1000;
        CupMaxCount[7] = 500;
        CupMaxCount[8] = 1000;
        CupMaxCount[9] = 500;
        CupMaxCount[10] = 10000;
        CupMaxCount[11] = 300;
        CupMaxCount[12] = 50;
        CupMaxCount[13] = 40;
        CupMaxCount[14] = 20;
        CupMaxCount[15] = 1000;
        CupMaxCount[16] = 30;
        CupMaxCount[17] = 40;
        CupMaxCount[18] = 30;
        CupMaxCount[19] = 30;
        CupMaxCount[20] = 500;
        CupMaxCount[21] = 16;

        for (int i = 0; i < MaxCups; ++i)
        {
            CupState[i] = 0;
        }

        /// Battle Data
        IsContinue = 0;

        LevelNumber = 1;

        LevelLife = 50;

        WaveNumber = 0;

        Score = 0;

        Meat = 0;

        ActivButtonCount = 0;

        ActivBattleGuardCount = 0;

        ActivBattleAttackCount = 0;

    }

    /// If add one activity, you should add a key

    public static void IniKeyList()
    {

        // A fresh array replaces any earlier unlocks. Melee and LongRange plus three menu keys
        // start unlocked, and ReadGameData forces those three menu keys on again after loading.
        KeyLists = new byte[MAX_KEYS];

        for( int i = 0; i < MAX_KEYS; ++i )
        {
            KeyLists[i] = 0;
        }

        KeyLists[(int)KeyID.Melee] = 1;
        KeyLists[(int)KeyID.LongRange] = 1;

        KeyLists[(int)KeyID.Achievment] = 1;
        KeyLists[(int)KeyID.BattleLv2] = 1;
        KeyLists[(int)KeyID.BattleLv3] = 1;
        

    }

    public static void IniGuardItemToolbar()
    {
        // The toolbar starts with Melee and LongRange in two of the five usable slots, out of
        // eight allocated.
        ActivGuardItems = new ItemMapID[MAXACTIVIITEMSLOTS];

        ActivGuardItems[0] = ItemMapID.Melee;
        ActivGuardItems[1] = ItemMapID.LongRange;

        ActivGuardItemCount = 2;

        MaxActivItemSlot = 5;
    }

    public static void IniGuardItemLib()
    {
        AllGuardItems = new int[MAX_ITEMS];

        for (int i = 0; i < MAX_ITEMS; ++i)
        {
            AllGuardItems[i] = 0;
        }

        // The count below must match the number of flags set here.
        AllGuardItems[(int)ItemMapID.Melee] = 1;
        AllGuardItems[(int)ItemMapID.LongRange] = 1;

        AllGuardItemCount = 2;
    }

    public static void IniShopItems()
    {
        // All shop items start unbought; a new byte array is already zero-filled, and the loop
        // repeats that.
        PurchasedShopItems = new byte[MaxShopItems];

        for (int i = 0; i < MaxShopItems; ++i)
        {
            PurchasedShopItems[i] = 0;
        }
    }

    ///------------------------------------------------------------------------------------
    /// Checkpoint Level, High Score, Star Count
    ///------------------------------------------------------------------------------------
    public static void SetHighscore(int levelnumber, int highscore)
    {
        // Keeps the best score only. levelnumber must be 0–57, or the array access throws
        // IndexOutOfRangeException.
        if (highscore > HiScores[levelnumber])
        {
            HiScores[levelnumber] = highscore;
        }
    }

    /// For Stars
    /// Battle, Weekend
    public static int GetTotalHiscores()
    {
        int value = 0;

        for (int i = 0; i < MAX_LEVELS; ++i)
        {
            // Sums every level, including bonus and tower levels.
            value += HiScores[i];
        }

        return value;
    }

    /// Select Star
    /// Battle
    public static void SetStar(int levelnumber, int starcount)
    {
        // Keeps the best star count only; same index range as SetHighscore.
        if (starcount > Star[levelnumber])
        {
            Star[levelnumber] = starcount;
        }
    }

    /// Battle
    public static int GetLevelStars()
    {
        int value = 0;

        // Sums adventure levels 0–31 only.
        for (int i = 0; i < 32; ++i)
        {
            value += Star[i];
        }

        return value;
    }

    /// Weekend
    public static int GetFirDragonStars()
    {
        int value = 0;

        // Sums the ten levels 32–41.
        for (int i = 32; i < 42; ++i)
        {
            value += Star[i];
        }
        return value;
    }
    /// Tower
    public static int GetTowerStars()
    {
        int value = 0;

        // Sums the sixteen tower levels 42–57.
        for (int i = 42; i < GameData.MAX_LEVELS; ++i)
        {
            value += Star[i];
        }

        return value;
    }

    public static int GetTowerLevel()
    {
        return m_UnlockTowerLevel;
    }

    public static int GetTowerScores()
    {
        int value = 0;

        for (int i = 42; i < GameData.MAX_LEVELS; ++i)
        {
            value += HiScores[i];
        }

        return value;
    }

    ///-------------------------------------------------------------------
    /// Battle Rewards
    ///-------------------------------------------------------------------
    public static void SetGold(int count)
    {
        // Adds count to Gold. A negative count lowers it, and nothing stops Gold going below zero.
        Gold += count;
    }

    public static void UnlockNewKey(KeyID key)
    {
        if (key == KeyID.Dark)
        {
            // Dark bypasses the checks below; UnlockTowerPackage sets its key and item flag
            // itself.
            UnlockTowerPackage();

            return;
        }

        // A key that is already unlocked only re-marks its item as owned, for item keys 2–14. It
        // does not raise the count or pay gold again, so repeated rewards are harmless.
        if (KeyLists[(int)key] > 0)
        {
            /// Is ItemID
            if ((int)key >= 2 && (int)key <= 14)
            {
                // Keys 2–14 (BeastMaster to TimeStop) share numbers with ItemMapID, so the key
                // index doubles as the item index. Melee and LongRange are owned from the start.
                AllGuardItems[(int)key] = 1;
            }

            return;
        }

        // The key is marked first, so a second call takes the early return above.
        KeyLists[(int)key] = 1;

        /// Is ItemID
        if ((int)key >= 2 && (int)key <= 14)
        {
            // A new item raises the owned count. It is placed on the toolbar only while a usable
            // slot is free and EditableSoldier is still locked. Example: ActivGuardItemCount 2 and
            // MaxActivItemSlot 5 puts the item in slot 2 and makes the count 3.
            AllGuardItems[(int)key] = 1;

            AllGuardItemCount++;

            if (ActivGuardItemCount < MaxActivItemSlot && IsUnlockKey(KeyID.EditableSoldier) == false)
            {
                ActivGuardItems[ActivGuardItemCount] = (ItemMapID)key;
                ActivGuardItemCount++;
            }

        }
        else if (key == KeyID.ArcadeMode1)
        {
            // Gold per first unlock: ArcadeMode1–5 pay 30, 50, 80, 100, 120, and GoldLv1–3 pay
            // 150, 180, 200. Any other non-item key pays nothing.
            Gold += 30;
        }
        else if (key == KeyID.ArcadeMode2)
        {
            Gold += 50;

        }
        else if (key == KeyID.ArcadeMode3)
        {
            Gold += 80;
        }
        else if (key == KeyID.ArcadeMode4)
        {
            Gold += 100;

        }
        else if (key == KeyID.ArcadeMode5)
        {
            Gold += 120;

        }
        else if (key == KeyID.GoldLv1)
        {
            Gold += 150;

        }
        else if (key == KeyID.GoldLv2)
        {
            Gold += 180;

        }
        else if (key == KeyID.GoldLv3)
        {
            Gold += 200;
        }
    }

    /// Weekend
    public static void UnlockDragonPackage()
    {
        // The DragonWarrior flag alone decides whether the package was already given. Both items
        // are flagged and the count rises by 2 just once.
        if (AllGuardItems[(int)ItemMapID.DragonWarrior] > 0)
        {
            return;
        }

        AllGuardItems[(int)ItemMapID.DragonWarrior] = 1;
        AllGuardItems[(int)ItemMapID.Sparkle] = 1;

        AllGuardItemCount += 2;
    }

    /// Tower
    public static void UnlockTowerPackage( )
    {
        // The key is set on every call, even when the item is already owned. The owned count only
        // rises the first time.
        KeyLists[(int)KeyID.Dark] = 1;  /// Troop

        if (AllGuardItems[(int)ItemMapID.Dark] > 0)
        {
            return;
        }

        AllGuardItems[(int)ItemMapID.Dark] = 1; /// Item

        AllGuardItemCount += 1;

    }

    public static bool IsUnlockKey(KeyID key)
    {

        // Any nonzero byte counts as unlocked. The key must be below MAX_KEYS or the array access
        // throws.
        if (KeyLists[(int)key] > 0)
        {
            return true;
        }

        return false;
    }

    /// Unlock Levels of each Section
    public static void SetUnlockLevel(int levelnumber)
    {
        /// Weekend
        if (levelnumber > 32 && levelnumber <= MAX_LEVELS - 16 && m_UnlockBonusLevel >= 0)
        {
            // Levels 33–42 map to bonus levels 1–10; for example, level 35 makes
            // m_UnlockBonusLevel at least 3. While the bonus counter is still -1, these levels
            // fall through to the adventure branch instead.
            if (levelnumber - 32 > m_UnlockBonusLevel)
            {
                m_UnlockBonusLevel = levelnumber - 32;
            }
        }
        else if (levelnumber > MAX_LEVELS - 16 && m_UnlockTowerLevel >= 0)  /// Tower
        {
            // Levels 43–58 map to tower levels 1–16; for example, level 45 gives 45 - 42 = 3.
            // While the tower counter is -1, these levels fall through to the adventure branch.
            if (levelnumber - (MAX_LEVELS - 16) > m_UnlockTowerLevel)
            {
                m_UnlockTowerLevel = levelnumber - (MAX_LEVELS - 16);
            }
        }
        else
        {
            /// Adventuer
            if (levelnumber > m_UnlockLevel)
            {
                // Only ever raises the counter; a lower level number leaves it unchanged.
                m_UnlockLevel = levelnumber;
            }
        }
    }

    public static int GetUnlockLevel()
    {
        return m_UnlockLevel;
    }

    /// <summary>
    /// Items past ItemBox3 are ignored here; IsUnlockShopItem derives their state from the section
    /// counters.
    /// </summary>
    public static void UnlockShopItem(ShopItemID id)
    {
        // Shop items share the key list with an offset of 15, the first shop key index
        // (MeleeWeaponV2). This offset has to move if entries are added before it in KeyID.
        // The dragon and dark skill items have no key: the Dragon Valley and Tower unlocks open them.
        if (id <= ShopItemID.ItemBox3)
            KeyLists[(int)id + 15] = 1;
    }

    public static bool IsUnlockShopItem(ShopItemID id)
    {
        // DragonWeaponV2 and V3 count as unlocked once m_UnlockBonusLevel is 0 or more, and both
        // dark skill items once m_UnlockTowerLevel is. For example, with the bonus counter at 0
        // and the tower counter at -1, DragonWeaponV3 is unlocked and DarkSkillWeaponV1 is not.
        if (id > ShopItemID.ItemBox3)
            return (id <= ShopItemID.DragonWeaponV3 ? m_UnlockBonusLevel : m_UnlockTowerLevel) >= 0;

        // Same offset as UnlockShopItem: ItemBox1, value 14, reads KeyLists[29], which is
        // KeyID.ItemBox1.
        if (KeyLists[(int)id + 15] > 0)
        {
            return true;
        }

        return false;
    }

    public static void PurchaseShopItem(ShopItemID id)
    {
        // Each item box adds one usable toolbar slot, only on its first purchase. Buying all three
        // takes MaxActivItemSlot from 5 to 8. This method does not check gold or unlock state.
        if (id == ShopItemID.ItemBox1 && PurchasedShopItems[(int)id] == 0)
        {
            MaxActivItemSlot++;
        }
        else if (id == ShopItemID.ItemBox2 && PurchasedShopItems[(int)id] == 0)
        {
            MaxActivItemSlot++;
        }
        else if (id == ShopItemID.ItemBox3 && PurchasedShopItems[(int)id] == 0)
        {
            MaxActivItemSlot++;
        }

        // Any item is marked bought; buying it again changes nothing further.
        PurchasedShopItems[(int)id] = 1;

        Debug.Log(id + ":" + IsPurchaseShopItem(id));
    }

    public static bool IsPurchaseShopItem(ShopItemID id)
    {
        if (PurchasedShopItems[(int)id] > 0)
        {
            return true;
        }

        return false;
    }

    public static void AddNewUser(string username)
    {
        // Once the list is full, the new name is dropped without notice.
        if (UserCount >= MAXUSER)
        {
            return;
        }

        UserNames[UserCount] = username;

        UserHiscores[UserCount] = 0;

        UserArcadeScores[UserCount] = 0;

        UserCount++;

        // The new user becomes the logged-in user immediately, before the list is saved.
        UserName = username;

        // This writes only the user list, and only once IsInitialized is true.
        SaveUserData();
    }

    public static void RemovewUser(string username)
    {
        for (int i = 0; i < UserCount; ++i)
        {
            // string.CompareTo is culture-sensitive, and only the first matching entry is removed.
            if( UserNames[i].CompareTo(username) == 0)
            {
                // Later entries shift down one place in all three arrays. The old last slot keeps
                // a copy, but it lies beyond UserCount after the decrement.
                for (int j = i; j < UserCount - 1; ++j)
                {
                    UserNames[j] = UserNames[j + 1];
                    UserHiscores[j] = UserHiscores[j + 1];
                    UserArcadeScores[j] = UserArcadeScores[j + 1];
                }

                // Removing the logged-in user leaves nobody logged in, so SaveGameData will refuse
                // to write until a user is set.
                if (UserName.CompareTo(username) == 0 )
                {
                    UserName = string.Empty;
                }

                UserCount--;

                break;
            }
        }

        // The list is saved, and the named game file is deleted, whether or not the name was found
        // in the list.
        SaveUserData();

        /// Remove Game Data File
        string gamepath = GetGameDataPath(username);

        if (System.IO.File.Exists(gamepath))
        {
            System.IO.File.Delete(gamepath);
        }

    }

    public static bool SaveUserData()
    {

        // A list is written only once data has been read, so an unread profile never replaces the
        // file. With no user logged in (the current one was removed) the list is written with an
        // empty current name.
        if (IsInitialized == false)
        {
            return false;
        }

        string path = GetUserDataPath();

        // The old file is deleted before writing; if the write throws, no user file remains.
        if (System.IO.File.Exists(path))
        {
            System.IO.File.Delete(path);
        }

        Debug.Log("--- start to save user data to disk ---");

        Webman.LocalStream stream = new Webman.LocalStream();

        // ReadUserData must open the file with this same key, without the device id.
        stream.BeginWrite(PasswordChain.LocalCode);

        // Layout: version (short), current user name, user count, then per user the name,
        // adventure total and arcade score.
        stream.WriteShort(VERSION);
        Debug.Log("---Version " + VERSION);

        /// Record User Name
        stream.WriteString(UserName);
        Debug.Log("---UserName " + UserName);


        /// Check User Amount
        stream.WriteInt(UserCount);
        Debug.Log("---UserCount " + UserCount);

        for (int i = 0; i < UserCount; ++i)
        {
            stream.WriteString(UserNames[i]);

            // The current user's adventure total is recomputed as the sum of HiScores below
            // m_UnlockLevel; for example, m_UnlockLevel 3 writes HiScores[0] + [1] + [2]. Other
            // users' stored values are copied through unchanged.
            if (UserNames[i].CompareTo(UserName) == 0)
            {
                /// Current User
                ///Save All Levels Scores
                HiScore = 0;

                for (int j = 0; j < GetUnlockLevel(); ++j)
                {
                    HiScore += HiScores[j];
                }

                stream.WriteInt(HiScore);
                stream.WriteInt(ArcadeHiscore);
            }
            else
            {
                /// Other Users
                stream.WriteInt(UserHiscores[i]);
                stream.WriteInt(UserArcadeScores[i]);
            }

        }


        stream.EndWrite();

        System.IO.File.WriteAllBytes(path, stream.BYTES);

        Debug.Log("--- End save user data ---");

        return true;
    }

    public static bool SaveGameData()
    {
        // With no user logged in, neither the list nor a game file is written.
        if (IsInitialized == false || UserName.Length <= 0)
        {
            return false;
        }

        // The user list is saved first; if that fails, the game file is not written.
        bool result = SaveUserData();

        if (result == false)
        {
            return false;
        }

        // The file name includes UserName, so each user has a separate game file.
        string path = GetGameDataPath( UserName );

        if (System.IO.File.Exists(path))
        {
            System.IO.File.Delete(path);
        }

        Debug.Log("--- start to save game data to disk ---");

        Webman.LocalStream stream = new Webman.LocalStream( 65536 );

        // The device id joins the key, so ReadGameData reopens any version 3+ file with udid as
        // well.
        stream.BeginWrite(PasswordChain.LocalCode + udid);

        stream.WriteShort(VERSION);
        Debug.Log("---Version " + VERSION);

        /// Record User Name
        stream.WriteString(UserName);
        Debug.Log("---UserName " + UserName);

        stream.WriteShort(Language);

        Debug.Log("---Language " + Language);

        stream.WriteInt(Gold);

        Debug.Log("---Gold " + Gold);

        stream.WriteInt(m_UnlockLevel);

        Debug.Log("---Unlock Level " + m_UnlockLevel);

        stream.WriteInt(m_UnlockBonusLevel);

        Debug.Log("---Unlock Level " + m_UnlockBonusLevel);

        stream.WriteInt(m_UnlockTowerLevel);

        // The enemy spawner's seed is stored here. ReadGameData restores it only from version 5
        // files.
        stream.WriteInt(EnemySpawner.m_RandomSeed);

        stream.WriteFloat(LastLevelPosX);

        Debug.Log("---LastLevelPosX " + LastLevelPosX);

        stream.WriteFloat(LastLevelPosY);

        Debug.Log("---LastLevelPosY " + LastLevelPosY);

        stream.WriteByte((byte)((EnableSound ? 1 : 0)));

        Debug.Log("---Sound " + EnableSound);

        stream.WriteByte((byte)((EnableMusic ? 1 : 0)));

        Debug.Log("---Music " + EnableMusic);


        /// Write Level Scores
        stream.WriteInt(MAX_LEVELS);

        Debug.Log("---Max Level " + MAX_LEVELS);

        for (int i = 0; i < MAX_LEVELS; ++i)
        {
            stream.WriteInt(HiScores[i]);
        }

        for (int i = 0; i < MAX_LEVELS; ++i)
        {
            stream.WriteInt(Star[i]);
        }
        

        /// Write Guard Item List
        stream.WriteInt(AllGuardItemCount);
        Debug.Log("---Own Guard Items" + AllGuardItemCount);

        stream.WriteInt(MAX_ITEMS);
        Debug.Log("---Max Guard Items " + MAX_ITEMS);

        for (int i = 0; i < MAX_ITEMS; ++i)
        {
            stream.WriteInt(AllGuardItems[i]);
        }

        /// Write Activ Guard Item List
        stream.WriteInt(MaxActivItemSlot);
        Debug.Log("---Max Activ Item Slot " + MaxActivItemSlot);

        stream.WriteInt(ActivGuardItemCount);
        Debug.Log("---Activ Item Slot " + ActivGuardItemCount);

        // Only the occupied toolbar slots are written, after the slot limit and count.
        for (int i = 0; i < ActivGuardItemCount; ++i)
        {
            stream.WriteInt((int)ActivGuardItems[i]);
        }


        /// Write Key List
        stream.WriteInt(MAX_KEYS);

        Debug.Log("---Key Count " + MAX_KEYS);

        for (int i = 0; i < MAX_KEYS; ++i)
        {
            stream.WriteByte(KeyLists[i]);
        }

        /// Write Shop Item List
        stream.WriteInt(MaxShopItems);

        Debug.Log("---Shop Item Count " + MaxShopItems);

        for (int i = 0; i < MaxShopItems; ++i)
        {
            stream.WriteByte(PurchasedShopItems[i]);
        }

        /// Write Cup State
        stream.WriteInt(MaxCups);

        Debug.Log("---Max Cups " + MaxCups);

        for (int i = 0; i < MaxCups; ++i)
        {
            stream.WriteInt(CupState[i]);
        }

        /// Write Battle Game Data
        stream.WriteInt(IsContinue);

        Debug.Log(" Continue:  " + IsContinue);


        if (IsContinue > 0)
        {
            stream.WriteInt(LevelNumber);

            Debug.Log("Level Number " + LevelNumber);

            stream.WriteInt(LevelLife);

            Debug.Log("Level Life " + LevelLife);

            stream.WriteInt(WaveNumber);

            Debug.Log("Wave Number " + WaveNumber);

            stream.WriteInt(Score);

            Debug.Log("Score " + Score);

            stream.WriteInt(Meat);

            Debug.Log("Meat " + Meat);

            stream.WriteInt(ActivButtonCount);

            Debug.Log("Activ Button Count " + ActivButtonCount);

            // Per button: item id, freeze timer, then the freeze flag as 1 or 0.
            for (int i = 0; i < ActivButtonCount; ++i)
            {
                stream.WriteInt((int)ActivBattleButtons[i].itemid);

                Debug.Log("button type " + ActivBattleButtons[i].itemid);

                stream.WriteFloat(ActivBattleButtons[i].m_timer);

                Debug.Log("button Freeze timer " + ActivBattleButtons[i].m_timer);

                stream.WriteInt((ActivBattleButtons[i].isFreeze == true) ? 1 : 0);

                Debug.Log("button is Freeze " + ActivBattleButtons[i].isFreeze);
            }

            stream.WriteInt(ActivBattleGuardCount);

            Debug.Log("Activ Battle Guard Count " + ActivBattleGuardCount);

            // Per guard: item id, level, x, y, z, y rotation, sleep flag as 1 or 0, sleep timer,
            // weak counter.
            for (int i = 0; i < ActivBattleGuardCount; ++i)
            {

                stream.WriteInt((int)ActivBattleGuards[i].itemid);

                Debug.Log("guard type " + ActivBattleGuards[i].itemid);

                stream.WriteInt(ActivBattleGuards[i].level );

                Debug.Log("guard level " + ActivBattleGuards[i].level);

                stream.WriteFloat(ActivBattleGuards[i].tx);

                Debug.Log("guard pos x" + ActivBattleGuards[i].tx);

                stream.WriteFloat(ActivBattleGuards[i].ty);

                Debug.Log("guard pos y" + ActivBattleGuards[i].ty);

                stream.WriteFloat(ActivBattleGuards[i].tz);

                Debug.Log("guard pos z " + ActivBattleGuards[i].tz);

                stream.WriteFloat(ActivBattleGuards[i].roty);

                Debug.Log("guard rot y " + ActivBattleGuards[i].roty);

                stream.WriteInt((ActivBattleGuards[i].isSleep == true) ? 1 : 0);

                Debug.Log("is Sleep " + ActivBattleGuards[i].isSleep);

                stream.WriteFloat(ActivBattleGuards[i].sleepTimer);

                Debug.Log("sleep Timer " + ActivBattleGuards[i].sleepTimer);

                stream.WriteInt(ActivBattleGuards[i].weakcounter);

                Debug.Log("weak counter " + ActivBattleGuards[i].weakcounter);
            }

            stream.WriteInt(ActivBattleAttackCount);

            Debug.Log("Activ Battle Attack Count " + ActivBattleAttackCount);

            // Per attack: item id, x, y, z, lifetime.
            for (int i = 0; i < ActivBattleAttackCount; ++i)
            {
                stream.WriteInt((int)ActivBattleAttacks[i].itemid);

                Debug.Log("attck type " + ActivBattleAttacks[i].itemid);

                stream.WriteFloat(ActivBattleAttacks[i].tx);

                Debug.Log("attack pos x" + ActivBattleAttacks[i].tx);

                stream.WriteFloat(ActivBattleAttacks[i].ty);

                Debug.Log("attack pos x" + ActivBattleAttacks[i].ty);

                stream.WriteFloat(ActivBattleAttacks[i].tz);

                Debug.Log("attack pos z " + ActivBattleAttacks[i].tz);

                stream.WriteFloat(ActivBattleAttacks[i].m_timer);

                Debug.Log("attack life time " + ActivBattleAttacks[i].m_timer);

            }
        }

        stream.EndWrite();

        // As with the user file, the old file was already deleted, so a failed write leaves none.
        System.IO.File.WriteAllBytes(path, stream.BYTES);

        Debug.Log("--- End save data ---");

        return true;
    }

    /// Load User List, Hiscores
    public static bool ReadUserData()
    {
        bool result = false;

        // Set before the file is checked, so saving is enabled even when no user file exists yet.
        IsInitialized = true;

        short version = 0;

        // Everything is reset to defaults and a new udid is read before the list is loaded. A
        // missing or rejected file therefore leaves fresh defaults.
        IniAllData();

        Debug.Log("---Start to load user data---");

        string path = GetUserDataPath();

        if (System.IO.File.Exists(path) == false)
        {
            Debug.Log("---Loaded empty data---");

            /// Null
            return false;
        }

        Debug.Log("--- start to READ user data from disk ---");

        
        byte[] bytes = System.IO.File.ReadAllBytes(path);

        Webman.LocalStream stream = new Webman.LocalStream();

        stream.BeginRead(bytes, PasswordChain.LocalCode);

        stream.ReadShort(ref version);
        Debug.Log("---version " + version);

        stream.ReadString(ref UserName);
        Debug.Log("---UserName " + UserName);

        stream.ReadInt(ref UserCount);
        Debug.Log("---UserCount " + UserCount);

        // A count above MAXUSER is rejected. A negative count simply loads no users.
        if (UserCount > MAXUSER)
        {
            return false;
        }


        /// Users

        for (int i = 0; i < UserCount; ++i)
        {
            stream.ReadString(ref UserNames[i]);

            stream.ReadInt(ref UserHiscores[i]);
            
            stream.ReadInt(ref UserArcadeScores[i]);

            // The logged-in user's stored totals become HiScore and ArcadeHiscore.
            if (UserNames[i].CompareTo(UserName) == 0)
            {
                HiScore = UserHiscores[i];
                ArcadeHiscore = UserArcadeScores[i];
            }
        }

        // The result of EndRead decides whether the read succeeded.
        result = stream.EndRead();

        if (result == true)
        {
            return true;
        }


        return false;

    }

    ///--------------------------------------------------------------------
    /// READ Game Data From Disk
    /// Data saved as UserName which refered in user data file
    ///--------------------------------------------------------------------
    public static bool ReadGameData()
    {
        bool result = true;

        short version = 0;

        Debug.Log("---Start to load game data---");

        // UserName must already be set, normally by ReadUserData, to pick the right file.
        string path = GetGameDataPath(UserName);

        if (System.IO.File.Exists(path) == false)
        {
            Debug.Log("---Loaded empty data---");

            /// Null
            return false;
        }

        byte[] bytes = System.IO.File.ReadAllBytes(path);

        Webman.LocalStream stream = new Webman.LocalStream( 65536 );

        // The file is first opened with the plain key just to read the version, since older files
        // were written without the device id.
        stream.BeginRead(bytes, PasswordChain.LocalCode);


        stream.ReadShort(ref version);

        Debug.Log("---version " + version);

        // Version 3 and later restart reading from the beginning with the key that includes udid
        // and read the version again. Older files continue on the first stream.
        if (version >= 3)
        {
            stream = new Webman.LocalStream( 65536 );

            stream.BeginRead(bytes, PasswordChain.LocalCode + udid);

            stream.ReadShort(ref version);

            Debug.Log("---version " + version);
        }

        stream.ReadString(ref UserName);

        Debug.Log("---UserName " + UserName);

        /// Language is from Setting's value
        short lang = 0;
        stream.ReadShort(ref lang);

        Debug.Log("---Language " + Language);

        stream.ReadInt(ref Gold);

        Debug.Log("---Gold " + Gold);

        stream.ReadInt(ref m_UnlockLevel);

        Debug.Log("---Unlock Level " + m_UnlockLevel);

        // Files older than version 4 leave m_UnlockBonusLevel at the default from IniData. Files
        // older than version 5 leave the tower level at its default and the seed unchanged.
        if (version >= 4)
        {
            stream.ReadInt(ref m_UnlockBonusLevel);

            Debug.Log("---Unlock Level " + m_UnlockBonusLevel);
        }

        if (version >= 5)
        {
            stream.ReadInt(ref m_UnlockTowerLevel);

            stream.ReadInt(ref EnemySpawner.m_RandomSeed);
        }

        stream.ReadFloat(ref LastLevelPosX);

        Debug.Log("---LastLevelPosX " + LastLevelPosX);

        stream.ReadFloat(ref LastLevelPosY);

        Debug.Log("---LastLevelPosY " + LastLevelPosY);

        // Sound and music flags are read only to stay aligned with the writer. EnableSound and
        // EnableMusic keep their current values.
        byte sound = 1;
        byte music = 1;

        stream.ReadByte(ref sound);

        stream.ReadByte(ref music);


        /// Read Levels Scores
        int levelCount = 0;

        stream.ReadInt(ref levelCount);

        Debug.Log("---Max Level" + levelCount);

        // A shorter level table is accepted, and the remaining levels keep their reset values; a
        // 50-level file leaves levels 50–57 at 0. A longer one is rejected. Any early false return
        // leaves fields read so far in place.
        if (levelCount > MAX_LEVELS)
        {
            return false;
        }

        for (int i = 0; i < levelCount; ++i)
        {
            stream.ReadInt(ref HiScores[i]);
        }

        for (int i = 0; i < levelCount; ++i)
        {
            stream.ReadInt(ref Star[i]);
        }

        /// Goodies
        /// Read Guard Item List
        stream.ReadInt(ref AllGuardItemCount);

        Debug.Log("---Own Guard Count " + AllGuardItemCount);

        int itemCount = 0;

        stream.ReadInt(ref itemCount);

        Debug.Log("---Max Guard Count " + itemCount);

        // Same rule for the owned-item table: shorter is accepted, longer is rejected.
        if (itemCount > MAX_ITEMS)
        {
            return false;
        }

        for (int i = 0; i < itemCount; ++i)
        {
            stream.ReadInt(ref AllGuardItems[i]);
        }


        /// Read Activ Guard Item List
        stream.ReadInt(ref MaxActivItemSlot);

        Debug.Log("---Max Activ Item Slot count " + MaxActivItemSlot);

        stream.ReadInt(ref ActivGuardItemCount);

        Debug.Log("---Activ Item Slot count " + ActivGuardItemCount);

        // A negative count is treated as an empty toolbar.
        if (ActivGuardItemCount < 0)
        {
            ActivGuardItemCount = 0;
        }

        ActivGuardItems = new ItemMapID[MAXACTIVIITEMSLOTS];

        if (ActivGuardItemCount > MAXACTIVIITEMSLOTS)
        {
            return false;
        }

        for (int i = 0; i < ActivGuardItemCount; ++i)
        {
            int activguard = 0;

            stream.ReadInt(ref activguard);

            // An id outside the item table is skipped. That slot keeps the array default,
            // ItemMapID.Melee, while the count still includes it.
            if (activguard >= MAX_ITEMS)
            {
                continue;
            }

            ActivGuardItems[i] = (ItemMapID)activguard;
        }

        /// Read Key List
        int keyCount = 0;

        stream.ReadInt(ref keyCount);

        Debug.Log("--- Max Keys " + keyCount);

        if (keyCount > MAX_KEYS)
        {
            return false;
        }

        for (int i = 0; i < keyCount; ++i)
        {
            stream.ReadByte(ref KeyLists[i]);
        }

        // These three keys are forced on after loading, so saves made before they existed still
        // show them unlocked.
        KeyLists[(int)KeyID.Achievment] = 1;
        KeyLists[(int)KeyID.BattleLv2] = 1;
        KeyLists[(int)KeyID.BattleLv3] = 1;

        /// Read Item Key List
        int itemKeyCount = 0;

        stream.ReadInt(ref itemKeyCount);

        Debug.Log("--- Max Shop Items" + itemKeyCount);

        // Shop and cup tables follow the same shorter-is-accepted, longer-is-rejected rule.
        if (itemKeyCount > MaxShopItems)
        {
            return false;
        }

        for (int i = 0; i < itemKeyCount; ++i)
        {
            stream.ReadByte(ref PurchasedShopItems[i]);
        }

        /// Read Cup State
        int cupcount = 0;

        stream.ReadInt(ref cupcount);

        Debug.Log("---Max Cups " + cupcount);

        if (cupcount > MaxCups)
        {
            return false;
        }

        for (int i = 0; i < cupcount; ++i)
        {
            stream.ReadInt(ref CupState[i]);
        }

        /// Continue
        stream.ReadInt(ref IsContinue);

        Debug.Log(" Continue:  " + IsContinue);

        // Reads the battle block in the exact order SaveGameData wrote it, rebuilding each array
        // at the stored count.
        if (IsContinue > 0)
        {
            stream.ReadInt(ref LevelNumber);

            Debug.Log("Level Number " + LevelNumber);

            stream.ReadInt(ref LevelLife);

            Debug.Log("Level Life " + LevelLife);

            stream.ReadInt(ref WaveNumber);

            Debug.Log("Wave Number " + WaveNumber);

            stream.ReadInt(ref Score);

            Debug.Log("Score " + Score);

            stream.ReadInt(ref Meat);

            Debug.Log("Meat " + Meat);

            stream.ReadInt(ref ActivButtonCount);

            Debug.Log("Activ Button Count " + ActivButtonCount);

            ActivBattleButtons = new BattleObjectData[ActivButtonCount];

            for (int i = 0; i < ActivButtonCount; ++i)
            {
                ActivBattleButtons[i] = new BattleObjectData();

                int value = 0;
                
                stream.ReadInt(ref value);

                ActivBattleButtons[i].itemid = (ItemMapID)value;

                Debug.Log("button type " + ActivBattleButtons[i].itemid);

                stream.ReadFloat(ref ActivBattleButtons[i].m_timer);

                Debug.Log("button Freeze timer " + ActivBattleButtons[i].m_timer);

                stream.ReadInt(ref value);

                // Only a stored 1 counts as frozen; any other value reads as false.
                if (value == 1)
                {
                    ActivBattleButtons[i].isFreeze = true;
                }
                else
                {
                    ActivBattleButtons[i].isFreeze = false;
                }

                Debug.Log("button is Freeze " + ActivBattleButtons[i].isFreeze);
            }

            stream.ReadInt(ref ActivBattleGuardCount);

            ActivBattleGuards = new BattleObjectData[ActivBattleGuardCount];

            for (int i = 0; i < ActivBattleGuardCount; ++i)
            {
                ActivBattleGuards[i] = new BattleObjectData();

                int value = 0;

                stream.ReadInt(ref value);

                ActivBattleGuards[i].itemid = (ItemMapID)value;

                Debug.Log("guard type " + ActivBattleGuards[i].itemid);

                stream.ReadInt(ref ActivBattleGuards[i].level);

                Debug.Log("guard level " + ActivBattleGuards[i].level);

                stream.ReadFloat(ref ActivBattleGuards[i].tx);

                Debug.Log("guard pos x" + ActivBattleGuards[i].tx);

                stream.ReadFloat(ref ActivBattleGuards[i].ty);

                Debug.Log("guard pos x" + ActivBattleGuards[i].ty);

                stream.ReadFloat(ref ActivBattleGuards[i].tz);

                Debug.Log("guard pos z " + ActivBattleGuards[i].tz);

                stream.ReadFloat(ref ActivBattleGuards[i].roty);

                Debug.Log("guard rot y " + ActivBattleGuards[i].roty);

                stream.ReadInt(ref value);

                // Only a stored 1 counts as asleep.
                if (value == 1)
                {
                    ActivBattleGuards[i].isSleep = true;
                }
                else
                {
                    ActivBattleGuards[i].isSleep = false;
                }

                Debug.Log("is Sleep " + ActivBattleGuards[i].isSleep);

                stream.ReadFloat(ref ActivBattleGuards[i].sleepTimer);

                Debug.Log("sleep Timer " + ActivBattleGuards[i].sleepTimer);

                stream.ReadInt(ref ActivBattleGuards[i].weakcounter);

                Debug.Log("weak counter " + ActivBattleGuards[i].weakcounter);
            }

            stream.ReadInt(ref ActivBattleAttackCount);

            ActivBattleAttacks = new BattleObjectData[ActivBattleAttackCount];

            for (int i = 0; i < ActivBattleAttackCount; ++i)
            {
                ActivBattleAttacks[i] = new BattleObjectData();

                int value = 0;

                stream.ReadInt(ref value);

                ActivBattleAttacks[i].itemid = (ItemMapID)value;

                Debug.Log("attack type " + ActivBattleAttacks[i].itemid);

                stream.ReadFloat(ref ActivBattleAttacks[i].tx);

                Debug.Log("attack pos x" + ActivBattleAttacks[i].tx);

                stream.ReadFloat(ref ActivBattleAttacks[i].ty);

                Debug.Log("attack pos y" + ActivBattleAttacks[i].ty);

                stream.ReadFloat(ref ActivBattleAttacks[i].tz);

                Debug.Log("attack pos z" + ActivBattleAttacks[i].tz);

                stream.ReadFloat(ref ActivBattleAttacks[i].m_timer);

                Debug.Log("life Timer " + ActivBattleAttacks[i].m_timer);
            }

        }

        // The load succeeds only if EndRead accepts the stream after all fields are taken.
        bool valid = stream.EndRead();

        if (valid == true)
        {
            Debug.Log("---End Loaded data---");
        }
        else
        {
            Debug.Log("---Loaded Wrong data---");

            return false;
        }

        return result;
    }
    public static string GetUserDataPath()
    {
        return Application.persistentDataPath + "/" + USERFILE;
    }

    public static string GetGameDataPath( string username )
    {
        string fileName = string.Empty;

        // For example, the user "Ann" maps to persistentDataPath + "/" + DATAFILENAME + "Ann.dat".
        // The name is used as given, with no escaping.
        fileName = Application.persistentDataPath + "/" + DATAFILENAME + username + ".dat";

        Debug.Log("Get Path:" + fileName);

        return fileName;
    }

}
