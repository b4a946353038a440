/*
 * Shows the partner list as a recycled scroll list of portraits. CreatePartnerTable destroys
 * earlier portraits and gives the sort component the total count. It then instantiates only as
 * many portrait prefabs as fit in view, or fewer if there are fewer partners. OnScroll is
 * registered as the sort component's updateScroll callback and rebinds those same objects to the
 * partner data from the new begin index. CreatePartnerTable must run first, since it sets
 * partnerViewList and partnerInvenSize.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.View;
using solvoLix.GUI;
using solvoLix.ExternalLibrary;

public class ZZVRP_PartnerTable : ZZViewReceiverPanel
{
	private List<GameObject> partnerList = new List<GameObject>();
	List<Hashtable> partnerViewList;

	private ZZGUIModifierScrollList scrollList;
	private ZZTk2dScrollListSort	scrollListSort;

	/// <summary>
	/// Stays -1 until CreatePartnerTable has read the partner list.
	/// </summary>
	int partnerInvenSize = -1;
	int lastBeginIndex = 0;

	public ZZVRP_PartnerTable()
	{
	}

	public void CreatePartnerTable(Hashtable _parameter)
	{
		scrollList		= scrollLists["ScrollableArea"];
        scrollListSort  = scrollList.GetComponentInChildren<solvoLix.ExternalLibrary.ZZTk2dScrollListSort>();

		// delete all existing structures
		partnerList.ForEach( item => { MonoBehaviour.DestroyImmediate( item ); } );
		partnerList.Clear();
        scrollListSort.RemoveAllItem();

		partnerViewList		= _parameter["partnerViewList"] as List<Hashtable>;
		partnerInvenSize	= partnerViewList.Count;

		scrollListSort.SetContentCount(partnerInvenSize);
		scrollListSort.Reposition();
		scrollListSort.updateScroll = OnScroll;

		lastBeginIndex = 0;

		int maxVisible = scrollListSort.GetVisibleItemCount();

		GameObject prefab = Resources.Load<GameObject>("Panel - PartnerPortrait");

		// 이번 로드할 수량은 최대로 로드할 수 있는 수량과 로드하려는 파트너의 총 보유수량과 비교하여 작은값 할당
		maxVisible = Mathf.Min( partnerInvenSize, maxVisible );

		// Each portrait gets its index in its name as two digits, such as "_07", and as its button
		// index, then is filled from the matching partner entry.
		for( int i = 0; i < maxVisible; ++i )
		{
			GameObject newObj = GameObject.Instantiate<GameObject>(prefab);
			
            newObj.name += "_" + i.ToString("00");
            newObj.transform.FindChildWithName("Button - Portrait").SendMessage( "SetButtonIndex", i, SendMessageOptions.RequireReceiver );
            newObj.SendMessage("Refresh", partnerViewList[i]);
            
            scrollList.AddItem(newObj);

            partnerList.Add(newObj);
        }
	}

	public void OnScroll( int _beginIndex, int _endIndex )
	{
        int index = _beginIndex;
        // With 25 partners, 6 items and begin index 22, the items take indexes 22 to 27, and the
        // three items for 25, 26 and 27 are hidden.
        for (int i = 0; i < scrollList.Length; ++i)
        {
            ZZVRP_PartnerPortrait portrait = scrollList.GetItem(i).GetComponent<ZZVRP_PartnerPortrait>();
			portrait.gameObject.SetActive( true );

            // 불러오려는 인덱스가 측정된 파트너의 수를 넘는 경우 숨김
            if( partnerInvenSize <= index )
            {
				portrait.gameObject.SetActive( false );
            }
            else
            {
                portrait.Refresh(partnerViewList[index]);
                portrait.transform.FindChildWithName("Button - Portrait").SendMessage("SetButtonIndex", index, SendMessageOptions.RequireReceiver);
            }

            ++index;
        }

		lastBeginIndex = _beginIndex;
	}
}
