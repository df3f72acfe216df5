using UnityEngine;


[AddComponentMenu("Game/Actor/ItemBase")]
/// <summary>
/// 行动類道具
/// </summary>
public class ItemBase : ActorBase {


	public float m_LiveTime = 3.0f;  //存活時間
	protected float m_FallSpeed = 5.0f; //下落速度
	
	void Start () {
	
	}

	/// <summary>
	/// Does nothing; the falling and lifetime work runs only when UpdateAction is called.
	/// </summary>
	void Update () {
	
	}

    /// <summary>
    /// 更新
    /// </summary>
	public virtual void UpdateAction(){
		Vector3 pos = m_Transform.position;
		//是否浮空
		if(pos.y>0f){
			pos.y -= m_FallSpeed * Time.deltaTime;
		}else{
			pos.y = 0.0f;
		}
		
		m_Transform.position = pos;

		//生命
		if(m_LiveTime>0f){
			m_LiveTime -= Time.deltaTime;
		}
		
		// With a m_LiveTime of exactly zero the countdown stops and the item is never destroyed.
		if(m_LiveTime<0f){
			DestroyMe();
		}
	}

	/// <summary>
	///     初始化
	/// </summary>
	public virtual void Initialize(float point){

	}
	/// <summary>
	///     執行
	/// </summary>
	public virtual void Excute(){

	}


	/// <summary>
	///     銷毀
	/// </summary>
	public virtual void DestroyMe(){
		Destroy(gameObject);
	}
}
