/*
 * Holds a set of static string identifiers whose values depend on the build variant. The
 * initializers give the defaults. SetVersion records the chosen VERSIONID and, for every variant
 * except war, overwrites all 26 identifiers with strings carrying that variant's name. Other code
 * reads the static fields directly, so SetVersion must run before they are read for the variant
 * strings to apply. The enum supplies the four variant values, numbered 0 to 3.
 */
using UnityEngine;


public class IdentifierID
{
    /// <summary>
    /// Records the last value passed to SetVersion. Until then it holds the enum default 0, which
    /// is war.
    /// </summary>
    public static IdentifierID.VERSIONID version;

	/// <summary>
	/// Every field holds these defaults before SetVersion runs. Afterwards a field keeps its
	/// default only if every SetVersion call so far has passed war. DragonWarrior through
	/// TowerStars, LeaderBoardTower and Pass carry an extra war segment that the other defaults
	/// lack.
	/// </summary>
	public static string SuperWild	    = "com.Jalrerix.SuperWild";
	public static string LevelComplete  = "com.Jalrerix.LevelComplete";
	public static string NewPlayer		= "com.Jalrerix.NewPlayer";
	public static string KingOfWar		= "com.Jalrerix.KingOfWar";
	public static string Archer			= "com.Jalrerix.Archer";
	public static string Tamer			= "com.Jalrerix.Tamer";
	public static string Fisherman		= "com.Jalrerix.Fisherman";
	public static string Power			= "com.Jalrerix.Power";
	public static string BattleGod		= "com.Jalrerix.BattleGod";
	public static string KingOfSky		= "com.Jalrerix.KingOfSky";
	public static string Destruction	= "com.Jalrerix.Destruction";
	public static string Gongfu			= "com.Jalrerix.Gongfu";	
	public static string Queen		    = "com.Jalrerix.Queen";	
	public static string Weapon2		= "com.Jalrerix.Weapon2";
	public static string Weapon3		= "com.Jalrerix.Weapon3";
	public static string DragonWarrior  = "com.Jalrerix.war.DragonWarrior";
	public static string Boss4Killed	= "com.Jalrerix.war.Boss4Killed";
	public static string DragonKilled	= "com.Jalrerix.war.DragonKilled";
	public static string SparkUsed	    = "com.Jalrerix.war.SparkUsed";
	public static string FireStars	    = "com.Jalrerix.war.FireStars";
	public static string SmallDragon	= "com.Jalrerix.war.SmallDragon";
	public static string TowerStars	    = "com.Jalrerix.war.TowerStars";
	public static string LeaderBoard	= "com.Jalrerix.LeaderBoard";
	public static string LeaderBoardTower= "com.Jalrerix.war.LeaderBoardTower";
	public static string Shells			= "com.Jalrerix.Shells";
	public static string Pass			= "com.Jalrerix.war.Pass";

    /// <summary>
    /// The assignments only ever overwrite. Because the war case writes nothing, calling it after
    /// another variant leaves that variant's strings in place rather than restoring the defaults. A
    /// value outside the four enum members matches no case, so only version changes.
    /// </summary>
    public static void SetVersion(VERSIONID ver)
    {
        version = ver;
        switch (version)
        {
            // Leaves the initializer values untouched.
            case VERSIONID.war:
                break;
            // Each non-war case reassigns the same 26 fields. It inserts the variant name after
            // the common prefix and drops the war segment that some defaults carry, so only the
            // variant segment separates the prefix from the entry name.
            case VERSIONID.warHD:
                SuperWild = "com.Jalrerix.warHD.SuperWild";
                LevelComplete = "com.Jalrerix.warHD.LevelComplete";
                NewPlayer = "com.Jalrerix.warHD.NewPlayer";
                KingOfWar = "com.Jalrerix.warHD.KingOfWar";
                Archer = "com.Jalrerix.warHD.Archer";
                Tamer = "com.Jalrerix.warHD.Tamer";
                Fisherman = "com.Jalrerix.warHD.Fisherman";
                Power = "com.Jalrerix.warHD.Power";
                BattleGod = "com.Jalrerix.warHD.BattleGod";
                KingOfSky = "com.Jalrerix.warHD.KingOfSky";
                Destruction = "com.Jalrerix.warHD.Destruction";
                Gongfu = "com.Jalrerix.warHD.Gongfu";
                Queen = "com.Jalrerix.warHD.Queen";
                Weapon2 = "com.Jalrerix.warHD.Weapon2";
                Weapon3 = "com.Jalrerix.warHD.Weapon3";
                // Unlike the other variants, the HD Shells identifier ends in Shells3000 rather
                // than Shells, so code comparing these strings cannot assume a uniform suffix.
                Shells = "com.Jalrerix.warHD.Shells3000";
                LeaderBoard = "com.Jalrerix.warHD.LeaderBoard";
                LeaderBoardTower = "com.Jalrerix.warHD.LeaderBoardTower";
                DragonWarrior = "com.Jalrerix.warHD.DragonWarrior";
                Boss4Killed = "com.Jalrerix.warHD.Boss4Killed";
                DragonKilled = "com.Jalrerix.warHD.DragonKilled";
                SparkUsed = "com.Jalrerix.warHD.SparkUsed";
                FireStars = "com.Jalrerix.warHD.FireStars";
                SmallDragon = "com.Jalrerix.warHD.SmallDragon";
                TowerStars = "com.Jalrerix.warHD.TowerStars";
                Pass = "com.Jalrerix.warHD.Pass";
                break;
            // Same pattern as warHD with warEN as the segment, except that Shells keeps its plain
            // name.
            case VERSIONID.warEN:
                SuperWild = "com.Jalrerix.warEN.SuperWild";
                LevelComplete = "com.Jalrerix.warEN.LevelComplete";
                NewPlayer = "com.Jalrerix.warEN.NewPlayer";
                KingOfWar = "com.Jalrerix.warEN.KingOfWar";
                Archer = "com.Jalrerix.warEN.Archer";
                Tamer = "com.Jalrerix.warEN.Tamer";
                Fisherman = "com.Jalrerix.warEN.Fisherman";
                Power = "com.Jalrerix.warEN.Power";
                BattleGod = "com.Jalrerix.warEN.BattleGod";
                KingOfSky = "com.Jalrerix.warEN.KingOfSky";
                Destruction = "com.Jalrerix.warEN.Destruction";
                Gongfu = "com.Jalrerix.warEN.Gongfu";
                Queen = "com.Jalrerix.warEN.Queen";
                Weapon2 = "com.Jalrerix.warEN.Weapon2";
                Weapon3 = "com.Jalrerix.warEN.Weapon3";
                Shells = "com.Jalrerix.warEN.Shells";
                LeaderBoard = "com.Jalrerix.warEN.LeaderBoard";
                LeaderBoardTower = "com.Jalrerix.warEN.LeaderBoardTower";
                DragonWarrior = "com.Jalrerix.warEN.DragonWarrior";
                Boss4Killed = "com.Jalrerix.warEN.Boss4Killed";
                DragonKilled = "com.Jalrerix.warEN.DragonKilled";
                SparkUsed = "com.Jalrerix.warEN.SparkUsed";
                FireStars = "com.Jalrerix.warEN.FireStars";
                SmallDragon = "com.Jalrerix.warEN.SmallDragon";
                TowerStars = "com.Jalrerix.warEN.TowerStars";
                Pass = "com.Jalrerix.warEN.Pass";
                break;
            // Same pattern again with warENHD as the segment, and Shells also keeps its plain
            // name.
            case VERSIONID.warENHD:
                SuperWild = "com.Jalrerix.warENHD.SuperWild";
                LevelComplete = "com.Jalrerix.warENHD.LevelComplete";
                NewPlayer = "com.Jalrerix.warENHD.NewPlayer";
                KingOfWar = "com.Jalrerix.warENHD.KingOfWar";
                Archer = "com.Jalrerix.warENHD.Archer";
                Tamer = "com.Jalrerix.warENHD.Tamer";
                Fisherman = "com.Jalrerix.warENHD.Fisherman";
                Power = "com.Jalrerix.warENHD.Power";
                BattleGod = "com.Jalrerix.warENHD.BattleGod";
                KingOfSky = "com.Jalrerix.warENHD.KingOfSky";
                Destruction = "com.Jalrerix.warENHD.Destruction";
                Gongfu = "com.Jalrerix.warENHD.Gongfu";
                Queen = "com.Jalrerix.warENHD.Queen";
                Weapon2 = "com.Jalrerix.warENHD.Weapon2";
                Weapon3 = "com.Jalrerix.warENHD.Weapon3";
                Shells = "com.Jalrerix.warENHD.Shells";
                LeaderBoard = "com.Jalrerix.warENHD.LeaderBoard";
                LeaderBoardTower = "com.Jalrerix.warENHD.LeaderBoardTower";
                DragonWarrior = "com.Jalrerix.warENHD.DragonWarrior";
                Boss4Killed = "com.Jalrerix.warENHD.Boss4Killed";
                DragonKilled = "com.Jalrerix.warENHD.DragonKilled";
                SparkUsed = "com.Jalrerix.warENHD.SparkUsed";
                FireStars = "com.Jalrerix.warENHD.FireStars";
                SmallDragon = "com.Jalrerix.warENHD.SmallDragon";
                TowerStars = "com.Jalrerix.warENHD.TowerStars";
                Pass = "com.Jalrerix.warENHD.Pass";
                break;
        }
    }

    /// <summary>
    /// Numbered explicitly from 0, so war is also the value the version field holds before any
    /// assignment.
    /// </summary>
    public enum VERSIONID
    {
        war = 0,
        warHD = 1,
        warEN = 2,
        warENHD = 3,
    }
}
