/*
 * Home building that does nothing on its own: no action update, movement, targeting or attack.
 * Damage it receives is passed to the player's life, and while the player survives, each assigned
 * tower is given this home as owner and fires once at the attacker.
 */
using UnityEngine;

/// <summary>
///  家-攻击到死亡
/// </summary>
[AddComponentMenu("Game/Actor/Guard/BuildingHome")]
public class BuildingHome : ActionBase
{
    public BuildingTower m_tower1;
    public BuildingTower m_tower2;
    void Start(){
		Initialize();
	}

	protected override void UpdateAction()
	{

	}
	
	protected override bool FindWay()
	{
		return false;
	}

    /// <summary>
    ///     查找敵人
    /// </summary>
    /// <returns></returns>
    protected override bool FindTarget()
    {
        return false;
    }
	
	protected override void DoAttack()
	{	
	}

    public override void SetDamage(ActionBase actor, float damage)
    {
        PlayerController.Inst.SetDamage(damage);
        if (PlayerController.Inst.m_Life > 0f)
        {
            
            //塔台守護
            if (m_tower1 != null)
            {
                // Owner is set before firing so the projectile records the home as its source.
                m_tower1.m_owner = this;
                m_tower1.SetAttack(actor);
            }
            if (m_tower2 != null)
            {
                m_tower2.m_owner = this;
                m_tower2.SetAttack(actor);
            }
        }
        
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Home.tif");
    }
}
