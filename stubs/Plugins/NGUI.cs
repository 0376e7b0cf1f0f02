/*
 * Stands in for the NGUI widgets the game touches: UILabel.text, UISprite.color,
 * UIProgressBar.value and UIToggle. Nothing is drawn: the widgets hold their state. A click
 * (OnClick, sent by the start's touch handling) checks a toggle in a group or flips one that is in
 * none; every change of a toggle's value sends the scene's handler (eventReceiver, functionName)
 * with UIToggle.current set to that toggle.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UISprite : MonoBehaviour {
	public Color color = Color.white;
}

public class UIProgressBar : MonoBehaviour {
	public float value = 1f;
}

public class UIToggle : MonoBehaviour {
	// The toggle whose change handler is running.
	public static UIToggle current;

	// Toggles sharing a group number other than 0 are exclusive: checking one unchecks the rest.
	public int group;
	public GameObject eventReceiver;
	public string functionName;

	private static List<UIToggle> toggles = new List<UIToggle>();
	private bool isOn;

	public bool value {
		get { return isOn; }
		set { Set(value); }
	}

	public bool isChecked {
		set { Set(value); }
	}

	void Awake(){
		Register();
	}

	private void OnClick(){
		if(!enabled){
			return;
		}
		if(group != 0){
			value = true;
		}
		else {
			value = !value;
		}
	}

	private void Set(bool state){
		Register();
		if(isOn == state){
			return;
		}
		if(state && group != 0){
			foreach(UIToggle other in toggles.ToArray()){
				if(other != null && other != this && other.group == group){
					other.Set(false);
				}
			}
		}
		isOn = state;
		Notify();
	}

	private void Notify(){
		if(eventReceiver == null || string.IsNullOrEmpty(functionName)){
			return;
		}
		UIToggle previous = current;
		current = this;
		eventReceiver.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
		current = previous;
	}

	// A toggle joins the list when it wakes or is first set, so a group holds every live toggle;
	// destroyed ones are dropped here.
	private void Register(){
		toggles.RemoveAll(delegate(UIToggle t) { return t == null; });
		if(!toggles.Contains(this)){
			toggles.Add(this);
		}
	}
}
