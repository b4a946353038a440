using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solvoLix.FSM;
using solvoLix.View;

namespace solvoLix.Scene
{
	/// <summary>
	/// Base of the scene controllers. The controller sits on the scene object with the scene's
	/// ZZFSMState components; button handlers are sent to that object.
	/// </summary>
	public class ZZScene : MonoBehaviour
	{
		private static ZZScene instance;

		/// <summary>
		/// The running scene's controller. It is looked up again once the last one is destroyed, so it
		/// does not depend on Awake, which the controllers declare for themselves.
		/// </summary>
		public static ZZScene Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<ZZScene>();
				}
				return instance;
			}
		}

		private ZZFSMState currentState;

		/// <summary>
		/// Logs "view: NAME ARG" and sends the message, the way SendMessage does, to every object in
		/// the scene that carries a view panel; panels without the method are skipped.
		/// </summary>
		public void BroadCastViewMessage(string _method, object _arg = null)
		{
			Debug.Log("view: " + _method + (_arg == null ? "" : " " + Describe(_arg)));

			List<GameObject> panelObjects = new List<GameObject>();
			foreach (ZZViewReceiverPanel panel in FindObjectsOfType<ZZViewReceiverPanel>())
			{
				if (!panelObjects.Contains(panel.gameObject))
				{
					panelObjects.Add(panel.gameObject);
				}
			}

			foreach (GameObject panelObject in panelObjects)
			{
				panelObject.SendMessage(_method, _arg, SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>
		/// Ends and disables the current state, then enables the state component of that class name
		/// on this object (added from the game's classes the first time) and starts it.
		/// </summary>
		public void SetState(string _stateName)
		{
			if (currentState != null)
			{
				currentState.StateEnd();
				currentState.enabled = false;
			}

			currentState = null;
			foreach (ZZFSMState state in GetComponents<ZZFSMState>())
			{
				if (state.GetType().Name == _stateName)
				{
					currentState = state;
				}
			}
			if (currentState == null)
			{
				currentState = (ZZFSMState)gameObject.AddComponent(typeof(ZZScene).Assembly.GetType(_stateName));
			}

			currentState.enabled = true;
			currentState.StateStart();
		}

		/// <summary>
		/// Default handler of a popup's No button: closes the popup.
		/// </summary>
		public virtual void OnClickPopUpNo(GameObject _obj)
		{
			BroadCastViewMessage("HidePopUp", new Hashtable());
		}

		/// <summary>
		/// The Android back key: cancels the open popup through its cancel handler, otherwise goes
		/// back when the screen has a back button.
		/// </summary>
		protected void LateUpdate()
		{
			if (!Input.GetKeyDown(KeyCode.Escape))
			{
				return;
			}

			ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
			if (game.PopUpCancelFunc != null)
			{
				SendMessage(game.PopUpCancelFunc);
			}
			else if (game.HasBackButton)
			{
				SendMessage("OnClickBack");
			}
		}

		/// <summary>
		/// A Hashtable as {k1=v1, k2=v2} with the keys sorted, a list as [a, b], anything else as
		/// ToString().
		/// </summary>
		private static string Describe(object _value)
		{
			if (_value == null)
			{
				return "null";
			}

			IDictionary dictionary = _value as IDictionary;
			if (dictionary != null)
			{
				List<DictionaryEntry> entries = new List<DictionaryEntry>();
				foreach (DictionaryEntry entry in dictionary)
				{
					entries.Add(entry);
				}
				entries.Sort((a, b) => string.CompareOrdinal(a.Key.ToString(), b.Key.ToString()));

				List<string> texts = new List<string>();
				foreach (DictionaryEntry entry in entries)
				{
					texts.Add(entry.Key + "=" + Describe(entry.Value));
				}
				return "{" + string.Join(", ", texts) + "}";
			}

			IList list = _value as IList;
			if (list != null)
			{
				List<string> items = new List<string>();
				foreach (object item in list)
				{
					items.Add(Describe(item));
				}
				return "[" + string.Join(", ", items) + "]";
			}

			return _value.ToString();
		}
	}
}
