/*
 * Tracks the live actors and items of a match and keeps a running actor count per player group, so
 * enemy totals can be read without scanning the list. Initialize must run before any add or
 * remove, since it creates the lists and counters and publishes the instance through Inst.
 */
using System.Collections;

public class ActorManager {

    public static ActorManager Inst;

    public ActionBase.PlayerGroupID myPlayerGroup;   //自身陣營
    public ArrayList actorList;   //角色列表
    public ArrayList itemList; //道具列表
    public int[] actorCount; //陣營列表

    public ActorManager()
    {

    }

    public void Initialize(ActionBase.PlayerGroupID group){
        Inst = this;
        myPlayerGroup = group;
        actorList = new ArrayList();
        itemList = new ArrayList();
        // One counter per player group, indexed by the group enum's integer value, so each group
        // value must be below MAX_PLAYER_GROUP.
        actorCount = new int[ActionBase.MAX_PLAYER_GROUP];
        for (int i = 0; i < ActionBase.MAX_PLAYER_GROUP; i++)
        {
            actorCount[i] = 0;
        }
	}

	 /// <summary>
	 /// 將行動結點加入自身陣營
	 /// </summary>
	 /// <param name="actor"></param>
    public void AddActor(ActionBase actor){

        actorList.Add(actor);
        actorCount[(int)actor.m_PlayerGroupID]++;

    }

	 /// <summary>
	 /// 將行動結帶離自身陣營
	 /// </summary>
	 /// <param name="actor"></param>
	public void RemoveActor(ActionBase actor){
        actorList.Remove(actor);
        actorCount[(int)actor.m_PlayerGroupID]--;
    }

    public void AddItem(AttackObject actor)
    {
        itemList.Add(actor);

    }

    public void RemoveItem(AttackObject actor)
    {
        itemList.Remove(actor);
    }

    public int GetEnemyCount()
    {
        int count = 0;
        // Sums every group except our own; e.g. counts {3,5,2} with own group 1 gives 3 + 2 = 5.
        for (int i = 0; i < ActionBase.MAX_PLAYER_GROUP; i++)
        {
            if (i == (int)myPlayerGroup)
            {
                continue;
            }
            count += actorCount[i];
        }

        return count;
    }
}
