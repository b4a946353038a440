/*
 * On press of the tk2d item, it optionally plays a sound effect, asks this object's components to
 * show the highlight state, and forwards the pressed item's GameObject to viewSender; on release
 * it restores the normal state. OnInitializeGUIComponent must run first to subscribe.
 */
using UnityEngine;
using solvoLix.Manager;

namespace solvoLix.GUI
{
	/// <summary>
	/// 按鈕點擊事件發射器: 檢視 View 類的按鈕, 通常會掛在 tk2d图形组件 上；如果透過反射, 無法取得 Event , 可以使用這個類.
	/// </summary>
	[AddComponentMenu("evneVel Framework/GUI/Sender/tk2d Event Button Click Sender")]
	public class ZZTk2dGUIEventSenderButtonClick : ZZGUIEventSender
	{
		/// <summary>
		/// A null or empty value plays no sound.
		/// </summary>
		public string buttonClikcSE;
		
		private tk2dUIItem uiItem;
		
		public override void OnInitializeGUIComponent()
		{
			uiItem = GetComponent<tk2dUIItem>();
			
			// The view is notified on press, not on release.
			uiItem.OnDownUIItem += OnGUIEvent;
			uiItem.OnReleaseUIItem += OnReleaseButton;
		}
		
		public override void OnGUIEvent(object _object)
		{
			if (!string.IsNullOrEmpty(buttonClikcSE)) ZZSoundManager.Instance.PlayEffect(buttonClikcSE); 
			
			// DontRequireReceiver keeps this from failing when no component handles
			// SetButtonState.
			SendMessage("SetButtonState", Definition.Type.ButtonState.Highlight, SendMessageOptions.DontRequireReceiver);

			var ev = _object as tk2dUIItem;
			
			viewSender.OnReceiveEvent(ev.gameObject);
		}
		
		void OnReleaseButton(object _object)
		{
			SendMessage("SetButtonState", Definition.Type.ButtonState.Normal, SendMessageOptions.DontRequireReceiver);
		}

	}
}
