using System.Collections.Generic;
using UnityEngine;
using solvoLix.GUI;

namespace solvoLix.View
{
	/// <summary>
	/// Base of the view panels. ZZScene.BroadCastViewMessage calls the panels' methods by name; the
	/// dictionaries give the panel's children by name.
	/// </summary>
	public class ZZViewReceiverPanel : MonoBehaviour
	{
		public Dictionary<string, GameObject> guiObjects;
		public Dictionary<string, ZZGUIModifierSprite> sprites;
		public Dictionary<string, ZZGUIModifierLabel> labels;
		public Dictionary<string, ZZGUIModifierAlpha> alphas;
		public Dictionary<string, ZZGUIModifierProgressBar> progressBars;
		public Dictionary<string, ZZGUIModifierScrollList> scrollLists;
		public Dictionary<string, ZZGUIModifierSpriteAnimator> spriteAnimators;
		public Dictionary<string, ZZGUIModifierSliderBar> sliderBars;

		/// <summary>
		/// Fills the dictionaries from every descendant, inactive ones too, keyed by the child's name;
		/// when two children share a name the first one found (depth first) is kept. It runs in Awake
		/// so that code right after Instantiate can use them, and makes new dictionaries so that a
		/// copy made by Instantiate gets its own children.
		/// </summary>
		protected void Awake()
		{
			guiObjects = new Dictionary<string, GameObject>();
			sprites = new Dictionary<string, ZZGUIModifierSprite>();
			labels = new Dictionary<string, ZZGUIModifierLabel>();
			alphas = new Dictionary<string, ZZGUIModifierAlpha>();
			progressBars = new Dictionary<string, ZZGUIModifierProgressBar>();
			scrollLists = new Dictionary<string, ZZGUIModifierScrollList>();
			spriteAnimators = new Dictionary<string, ZZGUIModifierSpriteAnimator>();
			sliderBars = new Dictionary<string, ZZGUIModifierSliderBar>();

			foreach (Transform child in GetComponentsInChildren<Transform>(true))
			{
				if (child == transform)
				{
					continue;
				}

				Add(guiObjects, child.name, child.gameObject);
				Add(sprites, child.name, child.GetComponent<ZZGUIModifierSprite>());
				Add(labels, child.name, child.GetComponent<ZZGUIModifierLabel>());
				Add(alphas, child.name, child.GetComponent<ZZGUIModifierAlpha>());
				Add(progressBars, child.name, child.GetComponent<ZZGUIModifierProgressBar>());
				Add(scrollLists, child.name, child.GetComponent<ZZGUIModifierScrollList>());
				Add(spriteAnimators, child.name, child.GetComponent<ZZGUIModifierSpriteAnimator>());
				Add(sliderBars, child.name, child.GetComponent<ZZGUIModifierSliderBar>());
			}
		}

		/// <summary>
		/// Nothing to do at start; two panels hide it with their own.
		/// </summary>
		protected void Start()
		{
		}

		private static void Add<T>(Dictionary<string, T> _dictionary, string _name, T _item) where T : Object
		{
			if (_item != null && !_dictionary.ContainsKey(_name))
			{
				_dictionary.Add(_name, _item);
			}
		}
	}
}
