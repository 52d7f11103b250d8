/*
 * A Unity component that holds an integer state and a table of allowed moves, keyed by source
 * state and then target state. SetState seeds the first state, but only while the machine is still
 * at InvalidState. ToState checks the table and the move's isValid predicate, then switches at
 * once unless isDone reports the move still running. A running move blocks further ToState calls
 * until Update sees isDone return true, or until CancelTransition or SkipTransition ends it.
 */
using UnityEngine;
using System.Collections.Generic;

//获取和设置状态需通过属性
public class StateMachine : MonoBehaviour 
{

	/// <summary>
	/// Held by both currentState and targetState until SetState runs, so ToState finds no move
	/// unless -1 was itself added as a source.
	/// </summary>
	public const int InvalidState = -1;

    /// <summary>
    /// Outer key is the source state and inner key the target; a null Transition value makes the
    /// move unconditional.
    /// </summary>
    public Dictionary<int, Dictionary<int, Transition>> transitions; //状态转移函数

	public int currentState
	{
		get;
		private set;
	}

    public Transition currentTransition
    {
		get;
		private set;
    }

    /// <summary>
    /// True while a move started by ToState is waiting on its isDone predicate.
    /// </summary>
    public bool busy()
    {
		return currentTransition != null;
    }

    /// <summary>
    /// Equal to currentState when idle; during a move it holds the state being moved to.
    /// </summary>
    public int targetState
    {
		get;
		private set;
    }
	
	/// <summary>
	/// Filled in the constructor so a new component starts with an empty table and no state.
	/// </summary>
	public StateMachine()
	{
		transitions = new Dictionary<int, Dictionary<int, Transition>>();
		currentState = InvalidState;
		targetState = InvalidState;
	}

    /// <summary>
    /// Both predicates are null, so ToState completes this move immediately.
    /// </summary>
    public void AddTransition(int fro, int to)
    {
		//没有条件判断
		AddTransition(fro, to, null, null);
    }

	public void AddTransition(int fro, int to, Predicate transitionIf, Predicate transitionUntil)
	{
		AddTransition(fro, to, new Transition(transitionIf, transitionUntil));
	}
			
	/// <summary>
	/// Adding the same pair again replaces the earlier Transition, because the inner dictionary is
	/// written by key.
	/// </summary>
	public void AddTransition(int fro, int to, Transition t)
	{
		if (!transitions.ContainsKey(fro))
		{
			transitions[fro] = new Dictionary<int, Transition>();
		}
		transitions[fro][to] = t;
	}
			
	
    /// <summary>
    /// Each listed target becomes an unconditional move from its key; an empty list adds nothing.
    /// </summary>
    public void AddTransitions(IDictionary<int, List<int>> trans)
    {
		foreach (int fromSt in trans.Keys)
		{
			foreach (int toSt in trans[fromSt])
			{
				//没有条件判断	
				AddTransition(fromSt, toSt);
			}
		}
    }

    /// <summary>
    /// Stores each Transition reference as given, so null entries stay null and act as
    /// unconditional.
    /// </summary>
    public void AddTransitions(IDictionary<int, IDictionary<int, Transition>> trans)
    {
		foreach (int fromSt in trans.Keys)
		{
			foreach (int toSt in trans[fromSt].Keys)
			{
				AddTransition(fromSt, toSt, trans[fromSt][toSt]);
			}
		}
    }
	
	    #region Logic
	
	/// <summary>
	/// Takes no arguments; the caller's closure supplies whatever it tests.
	/// </summary>
	public delegate bool Predicate();
			
	public class Transition
	{
		public Predicate isDone;
		public Predicate isValid;
		
		/// <summary>
		/// Arguments come guard first, then completion, the reverse of the field order.
		/// </summary>
		public Transition(Predicate available, Predicate until)
		{
			isDone = until;
			isValid = available;
		}
	}
	
    #endregion
	
    /// <summary>
    /// Returns false when busy, when no move leads from currentState to the target, or when isValid
    /// rejects it; true also covers a move that has only started.
    /// </summary>
    public bool ToState(int to)
    {
		bool success = false;

        // busy
		if (currentTransition != null)
		{
			return false;
		}

		if (transitions.ContainsKey(currentState))
		{
			Dictionary<int, Transition> currTransitions = transitions[currentState];

			if (currTransitions.ContainsKey(to))
            {
				Transition t = currTransitions[to];
				
				success = true;
				
				if (t != null && t.isValid != null) // t.isValid()是否满足条件
				{
					success = t.isValid();
				}

                if (success)
				{
					// isDone is checked once here, and if it already returns true the state
					// changes without waiting for Update. Example: a move from 1 to 2 whose isDone
					// returns false leaves currentState 1 and targetState 2.
					if (t != null && t.isDone != null && !t.isDone())
					{
						currentTransition = t;
						targetState = to;
					}
					else
					{
						currentState = to; // transition 结束
						targetState = to;
					}
				}
			}
		}

		return success;
    }

    /// <summary>
    /// Only seeds the first state; once a state is set it returns false and changes nothing.
    /// </summary>
    public bool SetState(int to)
    {
        if (currentState == InvalidState)
        {
			currentState     = to;
			targetState      = to;
			currentTransition = null;
			return true;
        }
        return false;
    }

    /// <summary>
    /// Unity calls this each frame; it polls the running move's isDone and commits targetState once
    /// it returns true.
    /// </summary>
    public void Update()
    {
		if (currentTransition != null)
		{
			if (currentTransition.isDone == null || currentTransition.isDone())
			{ // 转换有条件或无条件都完成
				currentState = targetState;

				currentTransition = null;
			}
		}
    }

    /// <summary>
    /// Drops the running move, keeping currentState and pulling targetState back to it; does
    /// nothing when idle.
    /// </summary>
    public void CancelTransition()
    {
		if (currentTransition != null)
		{
			targetState = currentState;
			currentTransition = null;
		}
    }

    /// <summary>
    /// Commits the running move's target at once without waiting on isDone; does nothing when idle.
    /// </summary>
    public void SkipTransition()
    {
		if (currentTransition != null)
		{
			currentState = targetState;
			currentTransition = null;
		}
    }
}
