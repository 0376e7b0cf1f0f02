using System;
using System.Collections.Generic;
using UnityEngine;

public class TFSM {
	private class StatesDictionary : Dictionary<string, object> {}
	
	private static TFSM instance;
	public static TFSM Instance
	{
		get
		{
			if (instance == null){
			   instance = new TFSM();
			}
			
			return instance;
		}
	}
	
	//--------------------------------------------
	
	public void Execute(ITFSMClient client)
	{
		if(client.CurrentState == null)
			return;
		
		if( states[ client.GetType().ToString() ] as StatesDictionary == null)
			return;
		
		Type nextType = client.CurrentState.ExecuteStateLogic( client );
		
		TFSMState nextState = GetState(client, nextType);
		
		SetState(client, nextState);
	}
	
	
	//--------------------------------------------
	//Get state with state and ITFSM type
	public TFSMState GetState(ITFSMClient client, Type stateType)
	{
		if(client == null || stateType == null)
			return null;
		
		return GetState(client, stateType.ToString());
	}
	
	//Get state with state name and ITSM type
	public TFSMState GetState(ITFSMClient client, string stateName)
	{	
		if(client == null || stateName == null)
			return null;
		
		if(stateName == string.Empty)
			return null;
			
		if(!states.ContainsKey(client.GetType().ToString()))
			return null;
		
		StatesDictionary statesDictionary = states[client.GetType().ToString()] as StatesDictionary;
		
		if(statesDictionary == null)
			return null;
		
		if(stateName == null)
			return null;
		
		if(!statesDictionary.ContainsKey(stateName))
			return null;
		
		return statesDictionary[stateName] as TFSMState;
	}
	
	//Get the state with state type and ITSM CLIENT type
	public TFSMState GetState(Type clientType, Type stateType)
	{
		if(clientType == null || stateType == null)
			return null;
		
		string stateName = stateType.ToString();
		
		if(!states.ContainsKey(clientType.ToString()))
			return null;
		
		StatesDictionary statesDictionary = states[clientType.ToString()] as StatesDictionary;
		
		if(statesDictionary == null)
			return null;
		
		//IMPORTANT BECAUSE, you MIGHT DELETE THE INSTANCE OF A CLASS, BUT THE CLASS TYPE MIGHT STILL STORED AT NEXT STATE
		//ALWAYS CHECK IF THE CLASS TYPE EXIST BEFORE GETTING THE CLASS INSTANCE
		if(!statesDictionary.ContainsKey(stateName))
			return null;
		
		return statesDictionary[stateName] as TFSMState;
	}
	
	//--------------------------------------------
	//Register State with state name ITFSM type (DO NOT GO WITH THIS ONE PLEASE)
	public StateType RegisterState<StateType>(Type clientType, string stateName) where StateType : TFSMState, new()
	{
		if(!states.ContainsKey( clientType.ToString() ))
		{
			states.Add(clientType.ToString() , new StatesDictionary() );
		}
		
		StatesDictionary statesDictionary = states[clientType.ToString()] as StatesDictionary;
		
		if(statesDictionary.ContainsKey(stateName))
		{
			if(statesDictionary[stateName].GetType().Equals(typeof(StateType)))
				return null;
			
			statesDictionary.Remove(stateName);
		}
		
		StateType state = new StateType();
		
		state.StateName = stateName;
		
		statesDictionary.Add(stateName, state);
		
		return state;
	}
	
	
	//Register State with State Type and ITFSM type
	public StateType RegisterState<StateType>(Type clientType) where StateType : TFSMState, new()
	{
		return RegisterState<StateType>(clientType, typeof(StateType).ToString());
	}
	//---------------------------------------
	//Register State with state name and ITFSM instance
	private StateType RegisterState<StateType>(ITFSMClient client, string stateName) where StateType : TFSMState, new()
	{
		return RegisterState<StateType>(client.GetType(), stateName);
	}
	//Register State with state type and ITFSM instance
	public StateType RegisterState<StateType>(ITFSMClient client) where StateType : TFSMState, new()
	{
		return RegisterState<StateType>(client.GetType(), typeof(StateType).ToString()); 
	}
	
	//---------------------------------------------------
	public void SetState(ITFSMClient client, Type stateType)
	{
		if(stateType == null)
			return;
		
		SetState(client, GetState(client, stateType));
	}
	
	private void SetState(ITFSMClient client, TFSMState state)
	{
		StatesDictionary statesDictionary = states[client.GetType().ToString()] as StatesDictionary;
		
		if(statesDictionary == null)
			return;
		
		if(client == null || state == null)
			return;
		
		if(statesDictionary.ContainsValue(state))
		{
			if(client.CurrentState != null)
				client.CurrentState.ExecutionDone(client);
			
			client.PreviousState = client.CurrentState;
			
			client.CurrentState = state;
			
			client.CurrentState.PrepareToExecute(client);
		}
	}
	
	private StatesDictionary states = new StatesDictionary();
}
