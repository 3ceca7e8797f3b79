/*
 * Base scene state with empty Init, Update and Finish hooks for subclasses, a link to the next
 * state, and a read-only finished flag.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class SceneStateBase : ScenePlug, ISceneState {
	
	[RedNull]
	public SceneStateBase nextState;

	public string id = string.Empty;
	
	protected bool _finished;
	public bool Finished{ get{ return _finished; } }
	
	public virtual void InitState()
	{
		
	}

	public virtual void UpdateState()
	{
		
	}

	public virtual void FinishState()
	{

	}
}
