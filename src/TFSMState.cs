/*
 * Base for states: ExecuteStateLogic returns the next state's type, and TFSM calls ExecutionDone
 * on leaving and PrepareToExecute on entering.
 */
using System;
using UnityEngine;

public abstract class TFSMState
{
	private string stateName;
	
	public string StateName
	{
		get{ return stateName; }
		set{ stateName = value; }
	}
	
	public abstract Type ExecuteStateLogic(ITFSMClient obj);
	
	public virtual void ExecutionDone(ITFSMClient obj){}
	public virtual void PrepareToExecute(ITFSMClient obj){}
}
