/*
 * Multi-segment dragon. While segments are linked (m_AvatarState 0), damage on any segment goes to
 * the head's shared m_DragondLife pool, and body segments follow their parent segment by turning
 * toward it. When the pool empties, or a segment loses its head or parent, segments switch through
 * ChangeBody to a standalone second body (state 1) with their own life, shadow and fast turning.
 * Links are set from outside through AddChildern, SetParent and SetHead.
 */
using UnityEngine;
using System.Collections;

/// <summary>
///     龍分三段血量，中段為巨人各在移動，頭與尾為指針型
/// </summary>
public class Dragon : ActionBase
{

	//頭
	public bool m_IsHead = false;
    //第二段
    public Transform m_SecondBody;

    public float m_DragondLife = 50.0f;
	/// <summary>
	/// Only the head fills this list; it holds every segment that is changed along with it when the
	/// shared life runs out.
	/// </summary>
	internal ArrayList m_Dragons;

	/// <summary>
	/// 0 while part of the linked dragon, 1 after ChangeBody; this code never sets it back to 0.
	/// </summary>
	protected int m_AvatarState = 0;      //狀態

	protected Dragon m_dragonhead;
	protected Dragon m_Parent;
	/// <summary>
	/// Grace period after changing body during which incoming damage is ignored.
	/// </summary>
	protected float m_changebodytimer = 0.5f;
	// Use this for initialization
	void Start () {
        Initialize();

		if(m_AvatarState == 0){

			 m_MaxLife = m_DragondLife;
		}else{
			return;
		}
		if(m_IsHead){
			if(m_Dragons==null){
				m_Dragons = new ArrayList();
			}
			m_dragonhead = this;
			m_LifeBar.Ini(m_DragondLife,m_MaxLife,(1.0f/m_DragondLife)*1.5f,0.75f*0.1f);	
		}else{
			m_LifeBar.Ini(m_DragondLife,m_MaxLife,(1.0f/m_DragondLife),0.75f*0.1f);		
		}
        m_LifeBar.UpdateLife(m_DragondLife, m_MaxLife);


        m_Shadow.renderer.enabled = false;
        m_ShowShadow = false;
	}
	
	public void AddChildern(Dragon dragon){

		if(m_Dragons==null){
			if(!m_IsHead){
				return;
			}else{
				m_Dragons = new ArrayList();
			}
		}

		if(m_AvatarState==0){
			m_Dragons.Add (dragon);
		}
	}

	public void SetParent(Dragon parent){

		//已經死亡爲獨立個體
		if(parent==null || parent.m_AvatarState==1){
			if(m_AvatarState ==0){
				ChangeBody();

			}
			return ;
		}

		m_Parent = parent;
		if(m_Parent==m_dragonhead){
			m_TurnSpeed = 5.0f;
		}
	}

	public override void SetPoision(float poisionlength,float poisionPhasetime,float damage){
		// Poison affects only the head or a standalone segment; linked body segments ignore it.
		if(m_IsHead || m_AvatarState==1){
			base.SetPoision(poisionlength,poisionPhasetime,damage);
		}

	}

	public override void SetWeak(float weaklength,float weakpower){
		if(m_IsHead || m_AvatarState==1){
			base.SetWeak(weaklength,weakpower);
		}else if(m_dragonhead!=null){
			m_dragonhead.SetWeak(weaklength,weakpower);
		}
	}


	protected override bool MoveToTarget(){
		bool returnvalue = false;
		if(m_AvatarState==1 || m_IsHead){
			return GWUtility.MoveToTarget(m_finder,ref m_Transform,m_MoveSpeed*Time.deltaTime,m_TurnSpeed*Time.deltaTime,m_moveTolerance);
		}else{
			returnvalue = GWUtility.MoveToTargetNoRotation(m_finder, ref m_Transform, m_MoveSpeed * Time.deltaTime, m_TurnSpeed * Time.deltaTime, m_moveTolerance);
			if (m_Parent != null)
			{
				// The aim point is the midpoint between the parent's transform and its mesh, which
				// can differ by the mesh's m_OffsetZ shift.
				Vector3 parentCenterPos = new Vector3((m_Parent.m_Transform.position.x + m_Parent.m_Mesh.position.x) * 0.5f,
					(m_Parent.m_Transform.position.y + m_Parent.m_Mesh.position.y) * 0.5f, (m_Parent.m_Transform.position.z + m_Parent.m_Mesh.position.z) * 0.5f);
				float tarAngle = Core.PolarAngle2D(m_Transform.position, parentCenterPos);
				float deltaAngle = Core.DeltaAngle(m_Transform.eulerAngles.y, tarAngle);
				float turn = m_TurnSpeed;
				if (deltaAngle < 0f)
				{
					turn = -m_TurnSpeed;
				}

				// The turn step is m_TurnSpeed per frame, not scaled by time, and five times
				// larger when off by more than 10 degrees; e.g. speed 0.6 and a 30 degree gap
				// turns 3 degrees this frame.
				if (Mathf.Abs(deltaAngle) > 10f)
				{
					turn = turn * 5f;
				}

				float tempAngle = m_Transform.eulerAngles.y;
				tempAngle += turn;
				// Snaps to the target angle when this step would overshoot it.
				if (System.Math.Abs(turn) >= System.Math.Abs(deltaAngle))
				{
					m_Transform.eulerAngles = new Vector3(0, tarAngle, 0);
				}
				else
				{
					m_Transform.eulerAngles = new Vector3(0, tempAngle, 0);
				}
			}

			return  returnvalue;
		}
	}

    //step  1st 
	void Update () {

		if(m_Parent ==m_dragonhead  && m_AvatarState==0){

			if(Time.timeScale>1.0f){
				m_TurnSpeed = 5.0f;
			}else{
				m_TurnSpeed = 0.6f;
			}
			
		}

		// Losing the head, or the head having separated, frees this segment.
		if(m_dragonhead == null || m_dragonhead.m_AvatarState ==1  ){
			//移除
			if(m_AvatarState == 0){
				ChangeBody();
				m_AvatarState = 1;
			}
		}
		if(m_AvatarState != 0 ){
			if(m_changebodytimer>0.0f){
				m_changebodytimer -= Time.deltaTime;
				if(m_changebodytimer<0.0f){
					m_changebodytimer = 0.0f;
				}
			}
		}


		if(GameManager.IsState(GameManager.GAMEOVER.Instance)){

            if (m_HasAnimation)
            {
                if (!m_Animator.IsPlaying("idle1"))
                {
                    m_Animator.CrossFade("idle1");
                }
			}
			return;
		}
		UpdateAction();
	}

	public void SetHead(Dragon dragon){

		if (dragon == null){
			if (m_AvatarState == 0){
				ChangeBody();
			}
			return;
		}

		m_dragonhead = dragon;
			
	}

    //step  2nd -dragon native
	public override void SetDamage(ActionBase actor,float damage)
	{
		if(m_AvatarState == 0){
			//龍的頭扣血
			SetDragonDamage(actor ,damage);
		}else{
			// Standalone segments take no damage until the change-body timer runs out.
			if(m_changebodytimer>0.0f){
				return;
			}
			base.SetDamage(actor,damage);
		}
	}
    //---------------------焦點
    //step  3rd to 4th
	public void SetDragonDamage(ActionBase actor,float damage){
		
		//造成頭損傷
		if(!m_IsHead){
			if(m_dragonhead!=null){
     			m_dragonhead.SetHeadDamage(actor,damage);
			}
		}else
		{
			SetHeadDamage(actor,damage);
		}

		if(m_AttackedEffect!=null && m_damEffect ==null){
			Vector3 p = m_Transform.position;
			p.y += 0.5f;
			m_damEffect  = (Transform)Instantiate(m_AttackedEffect,p,Quaternion.identity);
		}
	}

    //step  3rd to 4th

	public void SetHeadDamage(ActionBase actor,float damage){
		
		// Ignores hits once the pool is spent or the head has separated, so the death handling
		// below runs once.
		if(m_DragondLife<=0.1f || m_dragonhead == null  || m_dragonhead.m_AvatarState>0){
			return;
		}

		float p = 1.0f;
		// Weakness multiplies the damage; e.g. 10 damage at m_WeakDamage 1.5 removes 15 life.
		if(m_IsWeak){
			p = m_WeakDamage;
		}
		m_DragondLife -= damage * p;

		// Remainders of 0.15 or less count as dead.
		if(m_DragondLife<=0.15f){
			m_DragondLife = 0;
		}

		if(m_LifeBar!=null){
			m_LifeBar.UpdateLife(m_DragondLife,m_MaxLife);
			m_isShowLifebar = true;
            m_showLifeBarTimer = 2.0f;
		}

		if(m_DragondLife<=0){
            
			PlayerController.Inst.m_AData.DragonKilled++;

            //摧毀陪葬的
			foreach(Dragon cdragon in m_dragonhead.m_Dragons){
				if(cdragon!=null){
					cdragon.ChangeBody();
				}
			}

            //進入死亡狀態
			if(actor !=null && actor.m_CharacterType == ActionBase.CharacterTypeID.Building){
                
				if(m_DeathSound!=null && GameData.EnableSound){
					m_audio.PlayOneShot(m_DeathSound);
				}

				if(m_DeathEffect != null){
					Vector3 pos = m_Transform.position;
					pos.y += m_Height;
					Instantiate(m_DeathEffect,pos,Quaternion.identity);
				}

				m_state.SetState(EnemyDeath.Inst);

				Debug.Log("destroy dragon directly");
			}else{
				if(m_IsHead){
					ChangeBody();
				}else if(m_dragonhead != null){
					m_dragonhead.ChangeBody();
				}
			}
		}
	}

	public void ChangeBody(){
		if(m_AvatarState == 1){
			return;
		}

		// Re-runs Initialize before swapping meshes, then replaces the linked mesh with
		// m_SecondBody and restarts its life bar from the current m_Life.
		Initialize();
		m_Transform = transform;
		if(m_DeathEffect!=null){
			Vector3 p = m_Transform.position;
			p.y += 0.3f;
			Instantiate(m_DeathEffect,p,Quaternion.identity);
		}

		if(m_Mesh != null){
			Destroy(m_Mesh.gameObject);
		}

		m_Mesh = (Transform)Instantiate(m_SecondBody, m_Transform.position,m_Transform.rotation);
        m_MeshRenderer = m_Mesh.GetComponentInChildren<Renderer>();
        m_Animator = m_Mesh.animation;
		
		m_AvatarState = 1;
        m_IsHead = false;
        m_MaxLife = m_Life;

        m_Animator.Play(m_aniName);

		m_LifeBar.Ini(m_Life,m_MaxLife,(1.0f/m_MaxLife),0.75f*0.1f);
		m_LifeBar.UpdateLife(m_Life,m_MaxLife);
        m_TurnSpeed = 100.0f;

        m_Shadow.renderer.enabled = true;
        m_ShowShadow = true;
        m_OffsetZ = 0f;
	}


	public override void UpgradLevel(int i)
	{
		if(m_Lv>=m_LvMax){
			return;
		}

		if (!isIni)
		{
			m_OriginalAttSpeed = m_AttackSpeed;
			m_OriginalRunSpeed = m_MoveSpeed;
		}

		int pre_Lv = m_Lv;
		// Applies i levels, each growing stats by their upgrade scale compounded, stopping at
		// m_LvMax; e.g. life 100 with scale 0.1 over two levels becomes 121.
		for (int j = pre_Lv; j < pre_Lv+i; ++j){

			//----level
			m_Lv ++;
            m_MaxLife += m_MaxLife * m_UpgradeScale.m_life;
            m_Life += m_Life * m_UpgradeScale.m_life;
			m_DragondLife += m_DragondLife *m_UpgradeScale.m_life;
            m_Power += m_Power * m_UpgradeScale.m_power;
            m_MoveSpeed += m_MoveSpeed * m_UpgradeScale.m_moveSpeed;
            m_AttackDist += m_AttackDist * m_UpgradeScale.m_attackDist;
            m_AttackSpeed += m_AttackSpeed * m_UpgradeScale.m_attackSpeed;

			m_weakProbability += m_UpgradeScale.m_WeakMagicProbability;
			m_WeakPower += m_WeakPower * m_UpgradeScale.m_WeakMagicPower;
			m_weakTimeLength += m_weakTimeLength * m_UpgradeScale.m_WeakMagicTime;


			if(m_Lv >= m_LvMax){
				break;
			}
		
		}

		if(m_Animator!=null && m_Animator["run"]!=null)
		{
			// The run clip speed follows the gain in move speed relative to the first recorded
			// speed.
			m_Animator["run"].speed = m_MoveSpeed / m_OriginalRunSpeed;			
		}
	}
}
