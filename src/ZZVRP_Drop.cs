/*
 * Plays reward drop effects: each entry point plays the drop sound and shows elements that
 * RunRewardAction fades in, raises, settles and fades out on a shared timeline. Items and boosters
 * instantiate a prefab under this panel, fill it through SendMessage and destroy it after three
 * seconds, while ShowFXTitle shows the localized title alongside. Event icons instead reuse the
 * panel's own title, icon and amount children and deactivate every child after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

using solvoLix.Manager;
using solvoLix.GUI;

using Holoville.HOTween;

public class ZZVRP_Drop : solvoLix.View.ZZViewReceiverPanel {
	
	
	public void ShowFXDropItem(Hashtable _param){
		ZZSoundManager.Instance.PlayEffect("SE_UI_ItemDrop");
		
		StartCoroutine( ShowFXTitle(_param) );
		
		var obj = Resources.Load<GameObject>("Panel - Item");
		GameObject go = GameObject.Instantiate(obj) as GameObject;
		go.transform.parent = transform;
		go.GetComponent<ZZGUIModifierAlpha>().Alpha = 0;
		go.transform.localPosition = new Vector3(125,0,0);
		
		go.SendMessage("UpdatePreviewItem", _param);
		GameObject.Destroy(go,3f);
		
		
		// Target x 125 matches the spawn x, so the item only rises, from y 0 to 340.
		RunRewardAction(go.transform, go.GetComponent<ZZGUIModifierAlpha>(), new Vector3(125,340,0),0);
	}
	
	public void ShowFXDropBooster(Hashtable _param){
		ZZSoundManager.Instance.PlayEffect("SE_UI_ItemDrop");
		
		StartCoroutine( ShowFXTitle(_param) );
		
		// The "booster" entry must be a ZZDP_CardPack; its card data feeds the CardPanel's
		// ShowCard.
		var booster = (ZZDP_CardPack)_param["booster"];
		
		var obj = Resources.Load<GameObject>("CardPanel");
		GameObject go = GameObject.Instantiate(obj) as GameObject;
		go.transform.parent = transform;
		go.GetComponent<ZZVRP_Card>().alphas["AniAnchor - CardPanel"].Alpha = 0;
		go.transform.localPosition = new Vector3(160,0,0);
		
		go.SendMessage("ShowCard", booster.CardBooster.GetCardHashtable());
		GameObject.Destroy(go,3f);
		
		
		RunRewardAction(go.transform, go.GetComponent<ZZVRP_Card>().alphas["AniAnchor - CardPanel"], new Vector3(160,314,0),0);
	}
	
	public void ShowFXEventIconWithName(Hashtable _parameter){
		ZZSoundManager.Instance.PlayEffect("SE_UI_ItemDrop");
		
		var type = (string)_parameter["type"];
		guiObjects["Sprite - Title"].SetActive(true);
		sprites["Sprite - Title"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Title_"+type);
		sprites["Sprite - Title"].transform.localPosition = new Vector3(160,160,0);
		RunRewardAction(sprites["Sprite - Title"].transform,alphas["Sprite - Title"],new Vector3(160,414,0),0);
		
		var titleName = (string)_parameter["titleName"];
		guiObjects["Sprite - Icon"].SetActive(true);
		sprites["Sprite - Icon"].SpriteName = "UI_Icon_"+titleName;
		sprites["Sprite - Icon"].transform.localPosition = new Vector3(160,160,0);
		// Icon and amount start 0.1 seconds after the title; RunRewardAction shortens their hold
		// so all three fade out together.
		RunRewardAction(sprites["Sprite - Icon"].transform,alphas["Sprite - Icon"],new Vector3(160,359,0),0.1f);
		
		var amount = (int)_parameter["amount"];
		guiObjects["Label - Amount"].SetActive(true);
		labels["Label - Amount"].Text = amount.ToString();
		labels["Label - Amount"].transform.localPosition = new Vector3(160,120,0);
		RunRewardAction(labels["Label - Amount"].transform,alphas["Label - Amount"],new Vector3(160,314,0),0.1f);
		
		StartCoroutine(DisableChild(1.5f));
	}
	
	IEnumerator DisableChild(float _delay){
		yield return new WaitForSeconds(_delay);
		foreach(Transform c in transform){
			c.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// All work happens before the single yield, so StartCoroutine runs it at once; the title keeps
	/// its current z while moving.
	/// </summary>
	IEnumerator ShowFXTitle(Hashtable _param){
		string type = (string)_param["titleName"];
		sprites["Sprite - Title"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Title_"+type);
		sprites["Sprite - Title"].transform.localPosition = new Vector3(160,160,sprites["Sprite - Title"].transform.localPosition.z);
		
		alphas["Sprite - Title"].Alpha = 0;
		RunRewardAction(
			sprites["Sprite - Title"].transform,
			alphas["Sprite - Title"],
			new Vector3(160,414,sprites["Sprite - Title"].transform.localPosition.z),
			0
		);
		
		yield return null;
	}
	
	
	
	/// <summary>
	/// Timeline: delay, 0.06 s fade-in, 0.3 s rise to _pos, 0.09 s drop of 5 units relative to the
	/// reached position, a hold of 0.99 minus delay, then a 0.18 s fade-out. With delay 0.1 the
	/// fade-out starts at 0.1+0.06+0.3+0.09+0.89 = 1.44 s, the same as with delay 0, and the
	/// sequence ends at 1.62 s.
	/// </summary>
	void RunRewardAction(Transform _transform, ZZGUIModifierAlpha _alpha, Vector3 _pos, float _delay){
		var fadeIn = HOTween.To(_alpha,0.06f,new TweenParms().Prop("Alpha",1f).Ease(EaseType.Linear));
		var moveUp = HOTween.To(_transform,0.3f,new TweenParms().Prop("localPosition",_pos).Ease(EaseType.EaseInBack));
		var moveDown = HOTween.To(_transform,0.09f,new TweenParms().Prop("localPosition",new Vector3(0,-5,0),true).Ease(EaseType.Linear));
		var fadeOut = HOTween.To(_alpha,0.18f,new TweenParms().Prop("Alpha",0f).Ease(EaseType.Linear));
		
		Sequence show = new Sequence();
		show.AppendInterval(_delay);
		
		show.Append(fadeIn);
		show.Append(moveUp);
		show.Append(moveDown);
		show.AppendInterval(0.99f-_delay);
		
		show.Append(fadeOut);
		show.Play();
	}
}
