/*
 * Fills a partner status screen from a Hashtable: localized name and description, stats,
 * experience gauge, level or max marker, limit-break level, affection gauge and background effect,
 * rarity badge, illustration, and the Select, Present and affection tab buttons.
 * UpdatePartnerStatus does the full refresh. It calls UpdatePartnerIllust first and
 * UpdatePartnerButtons last, which in turn calls UpdateAffectionButtons, while
 * UpdatePartnerAffection reruns only the illustration and tab steps. Every method works on the
 * sprites, labels, guiObjects and progressBars lookups inherited from ZZViewReceiverPanel, keyed
 * by object name. Hashtable entries are cast directly, so a missing key or a differently boxed
 * type throws.
 */
using UnityEngine;
using System.Collections;
using solvoLix.View;
using solvoLix.GUI;
using solvoLix.Manager;

public class ZZVRP_PartnerStatus : ZZViewReceiverPanel
{
	/// <summary>
	/// Sets the default look, with the Normal tab active and the Like and Love tabs disabled;
	/// UpdateAffectionButtons later overwrites these tab sprites.
	/// </summary>
	void Start()
	{
		sprites["Sprite - BackButton"].SpriteName	= ZZLocalizationManager.Instance.Get( "UI_Button_Return" );
		sprites["Sprite - Like"].SpriteName			= ZZLocalizationManager.Instance.Get( "UI_ViewTab_Like_Disable" );
		sprites["Sprite - Love"].SpriteName			= ZZLocalizationManager.Instance.Get( "UI_ViewTab_Love_Disable" );
		sprites["Sprite - Normal"].SpriteName		= ZZLocalizationManager.Instance.Get( "UI_ViewTab_Normal_Active" );
		sprites["Sprite - Select"].SpriteName		= ZZLocalizationManager.Instance.Get( "UI_Button_Confirm" );
		sprites["Sprite - Present"].SpriteName		= ZZLocalizationManager.Instance.Get( "UI_Button_Present_Normal" );
		
		sprites["Sprite - LikeDisable"].SpriteName 	= ZZLocalizationManager.Instance.Get( "UI_SkillNameP_Disable" );
		sprites["Sprite - LoveDisable"].SpriteName 	= ZZLocalizationManager.Instance.Get( "UI_SkillNameP_Disable" );

		sprites["Sprite - BG_Info"].SpriteName		= ZZLocalizationManager.Instance.Get( "UI_Status_PartnerStatus_BG" );
	}

	public void UpdatePartnerStatus( Hashtable _parameter )
	{
		// "state" is the affection level the partner has reached, which drives the gauge and
		// effect below; "targetState" is read separately for the previewed illustration and tab.
		AffectionState state = (AffectionState)_parameter[ "state" ];

		// Update partner!
		UpdatePartnerIllust( _parameter );

		string loc_name = (string)_parameter[ "name" ];
		// localization is implemented.
		labels["Label - Name"].Text	            = ZZLocalizationManager.Instance.Get( loc_name );		
		labels["Label - Speech"].Text			= ZZLocalizationManager.Instance.Get( loc_name + "_desc" );
		labels["Label - Level"].Text            = ( (int)_parameter[ "level" ] ).ToString();

		// ID is fine as it is.
		labels["Label - ID"].Text				= ( (int)_parameter[ "id" ] ).ToString();
		labels["Label - Attack"].Text			= ( (int)_parameter[ "attack" ] ).ToString();
		labels["Label - AttackRate"].Text		= ( (int)_parameter[ "atkRate" ] ).ToString();
		labels["Label - Hp"].Text				= ( (int)_parameter[ "hp" ] ).ToString();
		// The cast needs a boxed float here; a boxed double or int in "expRate" throws.
		progressBars["ProgressBar - Heart"].Value	= (float)_parameter[ "expRate" ];
        
		bool isLvMax = (bool)_parameter[ "isLvMax" ];
		// At max level the numeric level sprite and label are hidden and the Max sprite is shown,
		// so the two-digit shift below is skipped.
		if( isLvMax )
		{
			guiObjects["Sprite - Level"].SetActive( false );
			guiObjects["Label - Level"].SetActive( false );
			guiObjects["Sprite - Max"].SetActive( true );
		}
		else
		{
			int lv = (int)_parameter[ "level" ];
			// The shift is added to the current position rather than set, so each call with level
			// 10 or more moves the level sprite another 14 units left.
			if( lv >= 10 )
			{
				Vector3 vec = guiObjects["Sprite - Level"].transform.localPosition;
				vec.x -= 14.0f;
				guiObjects["Sprite - Level"].transform.localPosition = vec;
			}
		}

		// Any break level above zero selects the LB gauge and shows its number, but the affection
		// branch below runs next: for Like or Love the gauge sprite is replaced, so only the
		// Normal state keeps Portrait_Heart_LB.
		int lbLv = (int)_parameter[ "lbLv" ];
		if( lbLv > 0 )
		{
			sprites["Sprite - GaugeBG"].SpriteName = "Portrait_Heart_LB";
			guiObjects["Label - LBLevel"].SetActive(true);
			labels["Label - LBLevel"].Text = lbLv.ToString();
		}

		if( state == AffectionState.AS_Like )
		{
			sprites["Sprite - GaugeBG"].SpriteName = "Portrait_Heart_Like";
			guiObjects["FX_BGScroll_Like"].SetActive(true);
		}
		else if( state == AffectionState.AS_Love )
		{
			sprites["Sprite - GaugeBG"].SpriteName = "Portrait_Heart_Love";
			guiObjects["FX_BGScroll_Love"].SetActive(true);
		}
		else
		{
			guiObjects["FX_BGScroll_Normal"].SetActive(true);
		}
        
		PartnerRarity rarity = (PartnerRarity)_parameter[ "rarity" ];
		// The plus mark is hidden first so that only CommonPlus and RarePlus show it; these reuse
		// the base badge and place the mark at their own height. A value not listed leaves the
		// rarity sprite as it was.
		guiObjects["Sprite - RarityPlus"].SetActive(false);
		switch( rarity )
		{
			case PartnerRarity.Common:
				sprites["Sprite - Rarity"].SpriteName = "UI_Rarity_Normal";
				break;
			case PartnerRarity.CommonPlus:
				sprites["Sprite - Rarity"].SpriteName = "UI_Rarity_Normal";
				guiObjects["Sprite - RarityPlus"].SetActive(true);
				guiObjects["Sprite - RarityPlus"].transform.localPosition = new Vector3(141.5f, -146.7f );
				break;
			case PartnerRarity.Rare:
				sprites["Sprite - Rarity"].SpriteName = "UI_Rarity_Rare";
				break;
			case PartnerRarity.RarePlus:
				sprites["Sprite - Rarity"].SpriteName = "UI_Rarity_Rare";
				guiObjects["Sprite - RarityPlus"].SetActive(true);
				guiObjects["Sprite - RarityPlus"].transform.localPosition = new Vector3(141.5f, -154.4f );
				break;
			case PartnerRarity.SuperRare:
				sprites["Sprite - Rarity"].SpriteName = "UI_Rarity_SuperRare";
				break;
		}

		// update buttons!
		UpdatePartnerButtons( _parameter );
	}

	public void UpdatePartnerButtons( Hashtable _parameter )
	{
		bool isSelect = (bool)_parameter[ "isSelect" ];

		// An already selected partner gets no Select button.
		guiObjects["Button - Select"].SetActive( !isSelect );

		// Inside a dungeon the Select button stays hidden whatever isSelect says.
		if( ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.IsInDungeon )
		{
			guiObjects["Button - Select"].SetActive(false);
		}


		bool isLvMax = (bool)_parameter[ "isLvMax" ];

		// At max level the Present button looks disabled and its collider is turned off so it
		// ignores taps; this method only turns the collider off, never back on.
		if( isLvMax )
		{
			sprites["Sprite - Present"].SpriteName = ZZLocalizationManager.Instance.Get( "UI_Button_Present_Disable" );
			BoxCollider col = guiObjects["Button - Present"].GetComponent<BoxCollider>();
			col.enabled = false;
		}

		// update affection buttons!
		UpdateAffectionButtons( _parameter );
	}

	public void UpdatePartnerIllust( Hashtable _parameter )
	{
		AffectionState targetState = (AffectionState)_parameter[ "targetState" ];

		// The base illustration is the resource name plus "_Normal"; a resource R gives R_Normal.
		sprites["Sprite - illust"].SpriteName = (string)_parameter[ "resource" ] + "_Normal";

		
		// The face overlay starts hidden and is shown only when the previewed state is Like or
		// Love.
		guiObjects["Sprite - illustFace"].SetActive( false );
		if( targetState == AffectionState.AS_Like || targetState == AffectionState.AS_Love )
		{
			// calculate position!
			Vector3 pos = (Vector3)_parameter[ "facePos" ];
			// facePos is shifted by 160 on x and flipped about 160 on y; for example (200, 50)
			// becomes (40, 110, -1).
			pos.x = pos.x - 160.0f;
			pos.y = 160 - pos.y;
			pos.z = -1;

			string affix = "_Like";

			if( targetState == AffectionState.AS_Love )
			{
				affix = "_Love";
			}

			guiObjects["Sprite - illustFace"].SetActive( true );
			guiObjects["Sprite - illustFace"].transform.localPosition = pos;
			sprites["Sprite - illustFace"].SpriteName = (string)_parameter[ "resource" ] + affix;
		}
	}

	public void UpdateAffectionButtons( Hashtable _parameter )
	{
		AffectionState state		= (AffectionState)_parameter[ "state" ];
		AffectionState targetState	= (AffectionState)_parameter[ "targetState" ];

		// The first switch styles each tab from the reached state and turns off the colliders of
		// tabs not yet reached. The second switch then marks the previewed tab Active, overwriting
		// one of those sprites, so the order must stay.
		switch( state )
		{
			case AffectionState.AS_Normal:
				sprites["Sprite - Normal"].SpriteName = ZZLocalizationManager.Instance.Get( "UI_ViewTab_Normal_Normal" );
				sprites["Sprite - Like"].SpriteName	= ZZLocalizationManager.Instance.Get( "UI_ViewTab_Like_Disable" );
				sprites["Sprite - Love"].SpriteName	= ZZLocalizationManager.Instance.Get( "UI_ViewTab_Love_Disable" );
				guiObjects["Button - Like"].GetComponent<Collider>().enabled = false;
				guiObjects["Button - Love"].GetComponent<Collider>().enabled = false;
				break;
			case AffectionState.AS_Like:
				sprites["Sprite - Normal"].SpriteName = ZZLocalizationManager.Instance.Get( "UI_ViewTab_Normal_Normal" );
				sprites["Sprite - Like"].SpriteName	= ZZLocalizationManager.Instance.Get( "UI_ViewTab_Like_Normal" );
				sprites["Sprite - Love"].SpriteName	= ZZLocalizationManager.Instance.Get( "UI_ViewTab_Love_Disable" );
				guiObjects["Button - Love"].GetComponent<Collider>().enabled = false;
				break;
			case AffectionState.AS_Love:
				sprites["Sprite - Normal"].SpriteName = ZZLocalizationManager.Instance.Get( "UI_ViewTab_Normal_Normal" );
				sprites["Sprite - Like"].SpriteName	= ZZLocalizationManager.Instance.Get( "UI_ViewTab_Like_Normal" );
				sprites["Sprite - Love"].SpriteName	= ZZLocalizationManager.Instance.Get( "UI_ViewTab_Love_Normal" );
				break;
		}

		// 2. update targetState!
		switch( targetState )
		{
			case AffectionState.AS_Normal:
				sprites["Sprite - Normal"].SpriteName = ZZLocalizationManager.Instance.Get( "UI_ViewTab_Normal_Active" );
				break;
			case AffectionState.AS_Like:
				sprites["Sprite - Like"].SpriteName	= ZZLocalizationManager.Instance.Get( "UI_ViewTab_Like_Active" );
				break;
			case AffectionState.AS_Love:
				sprites["Sprite - Love"].SpriteName	= ZZLocalizationManager.Instance.Get( "UI_ViewTab_Love_Active" );
				break;
		}
	}

	// the Normal, Like and Love preview: the illustration and the tabs for the chosen state.
	public void UpdatePartnerAffection( Hashtable _parameter )
	{
		UpdatePartnerIllust( _parameter );
		UpdateAffectionButtons( _parameter );
	}

	// when presenting gift!
	public void HideButtons( Hashtable _parameter )
	{
		// Used while a gift is being given: Select and Present disappear and the full-width Back
		// button takes their place.
		DisableSelect(new Hashtable());
		guiObjects["Button - Present"].SetActive(false);
		guiObjects["Button - Back_Full"].SetActive(true);
	}

	// only disables 'select' button.
	public void DisableSelect( Hashtable _parameter )
	{
		guiObjects["Button - Select"].SetActive(false);
	}
}
