/*
 * Stands in for the "Advanced C# Messenger" event broadcaster: listeners are kept per event name,
 * each event with one signature (no argument or one typed argument). MessengerHelper is the game's
 * own (src/MessengerHelper.cs).
 */
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);

public static class Messenger {
	private static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	public class ListenerException : Exception {
		public ListenerException(string message) : base(message) {
		}
	}

	public static void AddListener(string eventType, Callback handler){
		Add(eventType, handler);
	}

	public static void AddListener<T>(string eventType, Callback<T> handler){
		Add(eventType, handler);
	}

	public static void RemoveListener(string eventType, Callback handler){
		Remove(eventType, handler);
	}

	public static void RemoveListener<T>(string eventType, Callback<T> handler){
		Remove(eventType, handler);
	}

	// Delegates never change once made, so the one taken here is a copy: listeners added or
	// removed while it runs take effect from the next broadcast.
	public static void Broadcast(string eventType){
		Delegate d;
		if(!eventTable.TryGetValue(eventType, out d)){
			return;
		}
		Callback callback = d as Callback;
		if(callback == null){
			throw new ListenerException(string.Format("Broadcasting event \"{0}\" without an argument, but its listeners are of type {1}.", eventType, Describe(d.GetType())));
		}
		callback();
	}

	public static void Broadcast<T>(string eventType, T arg1){
		Delegate d;
		if(!eventTable.TryGetValue(eventType, out d)){
			return;
		}
		Callback<T> callback = d as Callback<T>;
		if(callback == null){
			throw new ListenerException(string.Format("Broadcasting event \"{0}\" with an argument of type {1}, but its listeners are of type {2}.", eventType, typeof(T).Name, Describe(d.GetType())));
		}
		callback(arg1);
	}

	public static void Cleanup(){
		eventTable.Clear();
	}

	private static void Add(string eventType, Delegate handler){
		Delegate listeners;
		if(eventTable.TryGetValue(eventType, out listeners) && listeners.GetType() != handler.GetType()){
			throw new ListenerException(string.Format("Adding a listener of type {0} to event \"{1}\", whose listeners are of type {2}.", Describe(handler.GetType()), eventType, Describe(listeners.GetType())));
		}
		eventTable[eventType] = Delegate.Combine(listeners, handler);
	}

	// An event whose last listener goes is dropped, so removing from it again throws.
	private static void Remove(string eventType, Delegate handler){
		Delegate listeners;
		if(!eventTable.TryGetValue(eventType, out listeners)){
			throw new ListenerException(string.Format("Removing a listener from event \"{0}\", which has none.", eventType));
		}
		if(listeners.GetType() != handler.GetType()){
			throw new ListenerException(string.Format("Removing a listener of type {0} from event \"{1}\", whose listeners are of type {2}.", Describe(handler.GetType()), eventType, Describe(listeners.GetType())));
		}
		Delegate rest = Delegate.Remove(listeners, handler);
		if(rest == null){
			eventTable.Remove(eventType);
		}
		else {
			eventTable[eventType] = rest;
		}
	}

	// "Callback<Single>" rather than the runtime name "Callback`1".
	private static string Describe(Type callbackType){
		if(!callbackType.IsGenericType){
			return callbackType.Name;
		}
		return "Callback<" + callbackType.GetGenericArguments()[0].Name + ">";
	}
}
