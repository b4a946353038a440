/*
 * Shows a localized speech bubble from a string split on '_': the first part picks the shout or
 * say bubble and the second is the text. The bubble then fades out after two seconds, and the
 * component removes itself.
 */
using UnityEngine;
using System.Collections;

using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.Utils;

using Holoville.HOTween;

public class ZZVRP_Dialog : solvoLix.View.ZZViewReceiverPanel {
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void LoadDialog(Hashtable _param){
		string dialog = (string)_param["dialog"];
		string source = ZZLocalizationManager.Instance.Get(dialog);
		// For "Shout_Hello" the shout bubble shows "Hello"; any prefix other than "Shout" uses the
		// say bubble, and text after a second underscore is dropped.
		string[] splitted = source.Split('_');
		
		// Both bubbles are hidden first, so only the chosen one is visible afterwards.
		guiObjects["Label - DialogSay"].SetActive(false);
		guiObjects["Label - DialogShout"].SetActive(false);
		
		guiObjects["Sprite - DialogSay"].SetActive(false);
		guiObjects["Sprite - DialogShout"].SetActive(false);
		
		if(splitted.Length < 2){
			Debug.Log("Invalid dialog string");
			GameObject.Destroy(this);
			return;
		}
		
		string text = splitted[1];
		
		if(splitted[0].Equals("Shout")){
			guiObjects["Sprite - DialogShout"].SetActive(true);
			guiObjects["Label - DialogShout"].SetActive(true);
			
			labels["Label - DialogShout"].Text = text;
		}else{
			guiObjects["Sprite - DialogSay"].SetActive(true);
			guiObjects["Label - DialogSay"].SetActive(true);
			
			labels["Label - DialogSay"].Text = text;
		}
		
		StartCoroutine("ShowFXFadeOut");
	}
	
	IEnumerator ShowFXFadeOut(){
		yield return new WaitForSeconds(2f);
		
		var alpha = GetComponent<ZZGUIModifierAlpha>();
		HOTween.To(alpha,0.15f,new TweenParms().Prop("Alpha",0f).Ease(EaseType.Linear));
		
		// The component is destroyed 1.5 seconds after the 0.15-second fade starts.
		yield return new WaitForSeconds(1.5f);
		GameObject.Destroy(this);
	}
}
