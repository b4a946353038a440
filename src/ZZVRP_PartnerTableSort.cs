/*
 * Toggles the All and Obtained sort tabs: isAll true makes All active and Obtained normal, false
 * the reverse, with sprite names resolved through ZZLocalizationManager.
 */
using UnityEngine;
using System.Collections;
using solvoLix.View;
using solvoLix.GUI;
using solvoLix.Manager;

public class ZZVRP_PartnerTableSort : ZZViewReceiverPanel
{
	public ZZVRP_PartnerTableSort()
	{}
	
	public void UpdateSortButton( Hashtable _parameter )
	{
		// "isAll" must hold a boxed bool; a missing key throws when unboxed.
		bool isAll = (bool)_parameter[ "isAll" ];
		
		if( isAll )
		{
			sprites["Sprite - All"].SpriteName = ZZLocalizationManager.Instance.Get( "UI_ViewTab_AllCharacter_Active" );
			sprites["Sprite - Obtained"].SpriteName = ZZLocalizationManager.Instance.Get( "UI_ViewTab_CollectedCharacter_Normal" );
		}
		else
		{
			sprites["Sprite - All"].SpriteName = ZZLocalizationManager.Instance.Get( "UI_ViewTab_AllCharacter_Normal" );
			sprites["Sprite - Obtained"].SpriteName = ZZLocalizationManager.Instance.Get( "UI_ViewTab_CollectedCharacter_Active" );
		}
	}
}
