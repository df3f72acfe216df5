/*
 * Stationary guard that grows by experience: each attack adds points to m_weakCounter, and a timer
 * in Update checks every 0.2 s, after a first 1 s delay, whether the counter has reached m_Lv
 * times UpgradeExp, upgrading one level if so. Each level scales the mesh and m_Height by 1 + 0.15
 * per level. The first shop item lets it hit air and water targets; the second adds 2 experience
 * per attack.
 */
using UnityEngine;

public class DarkSoul : ActionBase
{
   

    public int UpgradeExp = 100;
    /// <summary>
    /// Countdown to the first upgrade check; after that it is reset to 0.2 s each time it expires.
    /// </summary>
    private float upgradetimer = 1.0f;
    public DarkSoul()
    {

    }
    void Start()
    {
        m_Ai = ActionBase.AITypeID.BasicGuard;
        Initialize();

        if (GameData.IsPurchaseShopItem(GameData.ShopItemID.DarkSkillWeaponV1) || (PlayerController.Inst.DEBUG_LV2 && !(GameData.IsInitialized)))
        {
            m_AttackPossible.Airforces = true;
            m_AttackPossible.Water = true;
        }

        // E.g. level 2 gives scale 1.3 and height 0.39.
        float s = 1.0f + (m_Lv*0.15f);

        if (m_Mesh != null && m_Lv>1)
        {
            m_Mesh.localScale = new Vector3(s,s,s);
        }

        m_Height = s * 0.3f;

    }

    protected override void PlayIdle()
    {
        if (m_HasAnimation)
        {
            if (m_sleepEffects.m_IsSleep)
            {
                m_Animator.CrossFade("idle1");
                m_aniName = "idle1";
            }
            else
            {
                m_Animator.CrossFade("idle1");
                m_aniName = "idle1";
            }
        }
    }
	
	
	void Update () {
		UpdateAction();

         if (upgradetimer > 0f)
           {

               upgradetimer -= Time.deltaTime;
               if (upgradetimer <= 0f)
               {
                   upgradetimer = 0.2f;

                   // E.g. level 3 with UpgradeExp 100 needs 300 points.
                   int upgradepoint = m_Lv * UpgradeExp;
                   
                   // At level 10 or above the counter is pinned full and no further upgrade
                   // happens here.
                   if(m_Lv>=10){
                       m_weakCounter = upgradepoint;
                   }
                   else if (m_weakCounter >= upgradepoint)
                   {
                       UpgradLevel(1);
                       m_weakCounter = 0;
                       Debug.Log("level:"+m_Lv);
                   }
               }
           }
    }


    protected override bool FindWay()
    {
        return false;
    }
	
	public override void UpgradLevel(int i)
	{
		base.UpgradLevel(i);

        float s = 1.0f + (m_Lv * 0.15f);

        m_Height = s * 0.3f;

        if (m_Mesh != null)
        {
            m_Mesh.localScale = new Vector3(s, s, s);
        }

	}
	
	protected override void DoAttack()
	{
        if (m_AttckSound != null && GameData.EnableSound)
        {
            m_audio.PlayOneShot(m_AttckSound);
        }

        int expGain = 1;
        if (m_AttackTarget != null)
            expGain = (int)m_AttackTarget.m_Life;

        base.DoAttack();
        if (m_AttackTarget != null)
        {
            expGain = 3;   //每下一次攻擊，學習力固定附加3點

            // A kill multiplies the 3 points per hit by the target's tier; e.g. a Boss kill gives
            // 15, plus 2 with the second shop item for 17.
            if (m_AttackTarget.m_Life <= 0)
            {
                if (m_AttackTarget.m_SoldierLevel == ActionBase.SoldierLevelID.Basic)
                {
                    expGain *= 2;
                }
                else if (m_AttackTarget.m_SoldierLevel == ActionBase.SoldierLevelID.Middle)
                {
                    expGain *= 3;
                }
                else if (m_AttackTarget.m_SoldierLevel == ActionBase.SoldierLevelID.Boss)
                {
                    expGain *= 5;
                }
                else if (m_AttackTarget.m_SoldierLevel == ActionBase.SoldierLevelID.Fly)
                {
                    expGain *= 4;
                }
            }
        }

        if (GameData.IsPurchaseShopItem(GameData.ShopItemID.DarkSkillWeaponV2) || (PlayerController.Inst.DEBUG_LV3 && !(GameData.IsInitialized)))
        {
            expGain += 2;
        }
    
        m_weakCounter += expGain;

        // Caps stored experience at the current threshold so surplus points are not carried into
        // the next level.
        if (m_weakCounter > m_Lv * UpgradeExp)
        {
            m_weakCounter = m_Lv * UpgradeExp;
        }

        Debug.Log(m_weakCounter);
	}
}
