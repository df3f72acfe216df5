/*
 * Enemy that starts its action cycle on Start and runs it each frame until the game is over, after
 * which it only holds the idle1 animation.
 */
using UnityEngine;

[AddComponentMenu("Game/Actor/Enemy/BasicEnemy")]
/// <summary>
/// Basic enemy.
/// </summary>

public class BasicEnemy : ActionBase
{
	public BasicEnemy(){

    }
	void Start () 
	{
        Initialize();
    }
	
        
	void Update () {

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
	
}
