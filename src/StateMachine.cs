/*
 * Drives an owner through State objects, one stage per UpdateState call. Each state runs Enter,
 * then Execute, then Exit. A stage repeats while its method returns true and moves on when it
 * returns false, and Exit loops back to Enter. SetState and ResetState both restart at Enter, but
 * only ResetState does so when the given state is already current.
 */
using UnityEngine;


public class State<T>
{
	//最好不要在这里使用构造函数，因为不确定它的生命周期是多久
	public State(){}

	public virtual bool Enter(T t)
	{
		return true ;
	}
	
	virtual public bool Execute(T t)
	{
		return true ;
	}
	
	virtual public bool Exit(T t)
	{
		return true ;
	}
}

public class StateMachine<T>
{
	protected enum ID
	{
		Enter,
		Execute,
		Exit,
		NULL
	}
	protected ID 		m_stage ;
	protected T 		m_owner ;
	protected State<T>	m_CurrentState ;
	protected State<T>	m_PreviousState ;
	
	public StateMachine(T owner)
	{
		m_owner = owner;		
		m_CurrentState = null;
		m_PreviousState = null;
		// While the stage is NULL, UpdateState does nothing, so the null current state is never
		// called.
		m_stage = ID.NULL;
	}
	
	public T Owner 
	{
		get { return m_owner ;}
	}
	
	public void SetState(State<T> new_state)
	{
		if(m_CurrentState == new_state)
			return ;
		
		m_PreviousState = m_CurrentState ;
		m_CurrentState = new_state ;
		m_stage = ID.Enter ;
	}
	
	public void ResetState(State<T> new_state)
	{
		m_PreviousState = m_CurrentState ;
		m_CurrentState = new_state ;
		m_stage = ID.Enter ;
	}

	public void UpdateState() 
	{ 
		State<T> oldCurState = m_CurrentState ;
		
		switch(m_stage)
		{
		case ID.Enter:
			bool state_enter = m_CurrentState.Enter(m_owner) ;
			// If Enter switched states through SetState, the stage is already Enter for the new
			// state, so it must not advance.
			if(!state_enter && oldCurState == m_CurrentState)
			{
				m_stage = ID.Execute ;
			}
			break;
		case ID.Execute:
			bool state_exec = m_CurrentState.Execute(m_owner) ;
			if(!state_exec && oldCurState == m_CurrentState)
			{
				m_stage = ID.Exit ;
			}
			break;
		case ID.Exit:
			bool state_exit = m_CurrentState.Exit(m_owner) ;
			if(!state_exit && oldCurState == m_CurrentState)
			{
				m_stage = ID.Enter ;
			}
			break;
		case ID.NULL:
			break;
		}
	}
	
	
	public State<T> GetCurrentState() { return m_CurrentState ;}
	public State<T> GetPreviousState() { return m_PreviousState ;}
	public void RevertToPreviousState()
	{
		// The previous state is null if only one state has been set; the current one stays then.
		if(m_PreviousState != null)
			SetState(m_PreviousState);
	}
	
	public bool IsState(State<T> state)
	{
		// Compares by reference, not by state type.
		return (m_CurrentState == state) ?  true : false ;
	}
	
}
