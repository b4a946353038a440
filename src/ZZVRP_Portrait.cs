/*
 * Sets the portrait sprite of this panel from the "ResourceName" string in a message table; both
 * handlers below do the same thing, so partner and character portraits share the one "Sprite -
 * Portrait" sprite.
 */
using UnityEngine;
using System.Collections;
using solvoLix.Service;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.SharedData;
using solvoLix.View;

public class ZZVRP_Portrait : ZZViewReceiverPanel
{
	public ZZVRP_Portrait()
	{
	}

	public void UpdatePartnerPortrait(Hashtable _parameter)
	{
		string resourceName = (string)_parameter["ResourceName"];
		ZZGUIModifierSprite modifierSprite = sprites["Sprite - Portrait"];
		modifierSprite.SpriteName = resourceName;
	}

	public void UpdateCharacterPortrait(Hashtable _parameter)
	{
		string characterPortrait = (string)_parameter["ResourceName"];
		ZZGUIModifierSprite modifierSprite = sprites["Sprite - Portrait"];
		modifierSprite.SpriteName = characterPortrait;
	}
}
