using UnityEngine;
using System.Collections;

public delegate void EventHandlerFunction();
public delegate void DataEventHandlerFunction(CEvent e);

/// <summary>
/// What a data listener receives: the event type and the data that was dispatched with it.
/// </summary>
public class CEvent {
	public string type;
	public object data;
	public CEvent(string type, object data){
		this.type = type;
		this.data = data;
	}
}

/// <summary>
/// Keeps listeners per event type and calls them on dispatch. The list is copied before the calls,
/// so a listener may remove itself while it is called.
/// </summary>
public class EventDispatcher : MonoBehaviour {
	private Hashtable listeners = new Hashtable();
	
	private ArrayList GetListeners(string type){
		if(!listeners.ContainsKey(type)){
			listeners.Add(type, new ArrayList());
		}
		return listeners[type] as ArrayList;
	}
	public void addEventListener(string type, EventHandlerFunction handler){
		if(!GetListeners(type).Contains(handler)) GetListeners(type).Add(handler);
	}
	public void addEventListener(string type, DataEventHandlerFunction handler){
		if(!GetListeners(type).Contains(handler)) GetListeners(type).Add(handler);
	}
	public void removeEventListener(string type, EventHandlerFunction handler){
		GetListeners(type).Remove(handler);
	}
	public void removeEventListener(string type, DataEventHandlerFunction handler){
		GetListeners(type).Remove(handler);
	}
	public void dispatch(string type){
		dispatch(type, null);
	}
	public void dispatch(string type, object data){
		ArrayList handlers = new ArrayList(GetListeners(type));
		for(int i = 0; i < handlers.Count; i++){
			if(handlers[i] is EventHandlerFunction){
				(handlers[i] as EventHandlerFunction)();
			}else{
				(handlers[i] as DataEventHandlerFunction)(new CEvent(type, data));
			}
		}
	}
}
