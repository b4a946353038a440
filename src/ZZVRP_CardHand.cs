/*
 * Keeps the on-screen hand of card panels in step with the player's hand data and animates draws,
 * selection, plays and discards. handCardPanels holds one panel per hand slot in hand order, and
 * each handler taking an Index resolves it against that list, so it must stay aligned with the
 * player's hand, which DeleteHandCardAt does for plays. Cards are driven through SendMessage and
 * HOTween tweens. Timed steps run in coroutines, so mask and label updates land after the calls
 * that start them return. lastSelectedIndex tracks the raised card.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using solvoLix.View;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.Scene;

public class ZZVRP_CardHand : ZZViewReceiverPanel {
  /// <summary>
  /// Prefab cloned for every new hand slot.
  /// </summary>
  public GameObject cardPanel;
  public Vector3 startDeckPosition;
  public GameObject selectArrow;
  /// <summary>
  /// Gap added to cardXSize when RearrangeHandCards spaces cards; with the defaults each slot is 49
  /// units wide.
  /// </summary>
  public float paddingSize = 3.0f;
  public float cardXSize = 46;
  public float refillMoveTime = 0.09f;

  /// <summary>
  /// Distance a selected card is raised; the previous card is lowered by the same amount so it
  /// returns to its row.
  /// </summary>
  public float selectedMoveY = 10;
  public float selectedMoveTime = 0.3f;
  public float disappearMoveTime = 0.1f;

  /// <summary>
  /// Card panels in hand order, kept parallel to the player's hand list so index i here is hand
  /// card i.
  /// </summary>
  List<GameObject> handCardPanels = new List<GameObject>();
  /// <summary>
  /// -1 means no card is raised; otherwise it is the index of the raised card, which is lowered
  /// before another is raised.
  /// </summary>
  int lastSelectedIndex = -1;

  public int LastSelectedIndex {
    get { return lastSelectedIndex; }
    set { lastSelectedIndex = value;}
  }
  // Use this for initialization
  void Start () {  
    // Sets the draw-until frame sprite from localization, then starts with no selection and the
    // arrow hidden.
    ZZGUIModifierSprite spriteUntil = sprites["Sprite - UntilRedraw"];
    spriteUntil.SpriteName = ZZLocalizationManager.Instance.Get("BottomUI_Frame_Draw");  
    ResetSelectedIndex();
    DisableSelectArrow();   
  }
  
  // Update is called once per frame
  void Update () {
	
  }

  /// <summary>
  /// Panels are reused by index and only the shortfall is instantiated, so a shorter hand leaves
  /// surplus panels in the list as they were. Cards are centred on x 0 at 47-unit spacing: 5 cards
  /// give centre index 2, start -94, and x of -94, -47, 0, 47, 94, all at y -62.
  /// </summary>
  public void ShowCurrentHand(List<Hashtable> _hands) {
    // instantiate cards
    int count = _hands.Count;

    float paddingCenterIndex = (count-1)/2.0f;
    float cardMarginSize = 47;
    float offsetY = 70;
    float startXPosition = cardMarginSize*-paddingCenterIndex;
    for (int i=0; i<count; i++) {
      GameObject cardObj = null;
      if (handCardPanels.Count > i) {
        cardObj = handCardPanels[i];
      }
      else {
        cardObj = GameObject.Instantiate(cardPanel) as GameObject;
        cardObj.transform.parent = this.transform;
        // animation
        cardObj.GetComponent<ZZVRP_Card>().alphas["AniAnchor - CardPanel"].Alpha = 1.0f;
        handCardPanels.Add(cardObj);
      }
      // position
      cardObj.transform.localPosition = new Vector3(startXPosition + cardMarginSize*i, -132 + offsetY, 0);
      // props
      cardObj.SendMessage("SetIndex", i); // set current index
      cardObj.SendMessage("SetButtonIndex", i); // set current index
      cardObj.SendMessage("ShowCard", _hands[i]);//show current card data
    }
  }

  /// <summary>
  /// Re-sends index and data to existing panels only and never creates any; it stops at the first
  /// slot missing or null in either list, so later slots keep their old data.
  /// </summary>
  public void RefreshCurrentHand(List<Hashtable> _hands) {
    // instantiate cards
    int count = _hands.Count;


    for (int i=0; i<count; i++) {
      if (handCardPanels.Count - 1 < i || _hands.Count - 1 < i)
        return;
      if (handCardPanels[i] == null || _hands[i] == null) {
        return;
      }
      GameObject cardObj = null;
      cardObj = handCardPanels[i];
      cardObj.SendMessage("SetIndex", i); // set current index
      cardObj.SendMessage("SetButtonIndex", i); // set current index
      cardObj.SendMessage("ShowCard", _hands[i]);//show current card data
    }
  }

  /// <summary>
  /// Starts each panel's disappear effect, then drops every reference so the next draw builds fresh
  /// panels.
  /// </summary>
  public void RemoveCurrentHand(Hashtable _param) {
    foreach (GameObject cardObj in handCardPanels) {
      ZZVRP_Card card = cardObj.GetComponent<ZZVRP_Card>();
      card.DisappearCard();
    }
    handCardPanels.Clear();
  }
  
  /// <summary>
  /// Cards already in hand slide to their slots first, then each new card is spawned at the deck,
  /// made visible and slid in, each starting 0.17 s after the previous one. _hands holds only the
  /// new cards: slot i reads _hands[i - refreshNum], so it needs at least MaxHandSize minus the
  /// current panel count entries.
  /// </summary>
  public void ShowFXHandDraw(List<Hashtable> _hands) {
    ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "Draw");

    float start_delay = 0f;
    float draw_delay = 0.17f;
    GameObject cardObj;
    ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
    int maxhand_size = player.MaxHandSize;
    int newdraw_num = maxhand_size - handCardPanels.Count;
    // Slot x = offset + (Index - centre) * 47. Odd size 5: centre 2, offset 0, x from -94 to 94.
    // Even size 6: centre 3 drops to 2 and offset is -23 (integer half of 47), giving x from -117
    // to 118.
    int paddingCenterIndex = maxhand_size / 2;
    const int cardMarginSize = 47;
    int del_center_offset;
    Hashtable param = new Hashtable();
    // Counts cards already in hand; it becomes the first slot index for new cards.
    int refreshNum = 0;

    if (handCardPanels.Count > 0) {
      if (maxhand_size % 2 == 0) {
        del_center_offset = -(cardMarginSize / 2);
        paddingCenterIndex--;
      } else {
        del_center_offset = 0;
      }

      foreach (GameObject c in handCardPanels) {
        HOTween.To(c.transform, draw_delay + 0.05f,
                   new TweenParms()
                     .Prop("localPosition",
                        new Vector3(del_center_offset + (-paddingCenterIndex + c.GetComponent<ZZVRP_Card>().Index) * cardMarginSize,
                              -62,
                              c.transform.localPosition.z))
                     .Ease(EaseType.Linear)
                     .Delay(start_delay));
        // The mask goes on as each card starts moving, and the hand and deck labels step by one at
        // the same moment.
        StartCoroutine(ShowMask(c, start_delay));
        param = new Hashtable();
        param.Add("handCount", refreshNum + 1);
        // Deck count after k cards is (CurrentDeckSize + MaxHandSize - k) mod MaxDeckSize, falling
        // by one per card to CurrentDeckSize mod MaxDeckSize at k = MaxHandSize. Deck 10, hand max
        // 5, deck max 30, k 1 gives 14.
        param.Add("deckCount", (player.CurrentDeckSize + (player.MaxHandSize - (refreshNum + 1))) % player.MaxDeckSize);
        StartCoroutine(RefreshHandCountLabelsWithDelay(param, start_delay));
        start_delay += draw_delay;
        refreshNum++;
      }
    }

    // Recomputed because the block above only sets these when cards were already in hand.
    paddingCenterIndex = maxhand_size / 2;

    if (maxhand_size % 2 == 0) {
      del_center_offset = -(cardMarginSize / 2);
      paddingCenterIndex--;
    } else {
      del_center_offset = 0;
    }

    for (int i = refreshNum; i < maxhand_size; i++) {
      cardObj = GameObject.Instantiate(cardPanel) as GameObject;
      cardObj.transform.parent = this.transform;
      // New cards start shrunk and invisible; spawn x is 62 - (floor(CurrentDeckSize / 10) - 1) *
      // 2, so deck 25 gives 60 and deck 5 gives 64.
      cardObj.transform.localScale = new Vector3(0.25f, 0.25f, cardObj.transform.localScale.z);
      cardObj.GetComponent<ZZVRP_Card>().alphas["AniAnchor - CardPanel"].Alpha = 0.0f;
      cardObj.transform.localPosition = new Vector3(62 - ((int)((float)player.CurrentDeckSize / 10.0f) - 1) * 2 , -102, 0);

      handCardPanels.Add(cardObj);
      // Index must be set here because the slide tween below reads it back through
      // ZZVRP_Card.Index.
      cardObj.SendMessage("SetIndex", i); // set current index
      cardObj.SendMessage("SetButtonIndex", i); // set current index
      cardObj.SendMessage("ShowCard", _hands[i - refreshNum]); //show current card data

      // Both tweens have zero duration, so the sequence snaps the card to full alpha and scale
      // before its slide begins.
      Tweener tweenerA = HOTween.To(cardObj.GetComponent<ZZVRP_Card>().alphas["AniAnchor - CardPanel"], 0.0f, new TweenParms().Prop ("Alpha", 1.0f) .Ease (EaseType.Linear));
      Tweener tweenerS = HOTween.To(cardObj.transform, 0.0f, new TweenParms().Prop("localScale", new Vector3(1,1, cardObj.transform.localScale.z)) .Ease(EaseType.Linear));
      Sequence appearSequence = new Sequence();
      appearSequence.Append(tweenerA);
      appearSequence.Append(tweenerS);
      appearSequence.Play();

      HOTween.To(cardObj.transform, draw_delay + 0.06f,
                 new TweenParms()
                   .Prop("localPosition",
                      new Vector3(del_center_offset + (-paddingCenterIndex + cardObj.GetComponent<ZZVRP_Card>().Index) * cardMarginSize,
                            -62,
                            cardObj.transform.localPosition.z))
                   .Ease(EaseType.Linear)
                   .Delay(start_delay));
      // The 0.129 s lag puts the mask and label update partway through the 0.23 s slide.
      StartCoroutine(ShowMask(cardObj, start_delay + 0.129f));
      param = new Hashtable();
      param.Add("handCount", i + 1);
      param.Add("deckCount", (player.CurrentDeckSize + (player.MaxHandSize - (i + 1))) % player.MaxDeckSize);
      StartCoroutine(RefreshHandCountLabelsWithDelay(param, start_delay + 0.129f));
      ZZSoundManager.Instance.PlayEffect("SE_CD_Draw");
      start_delay += draw_delay;
    }
  }

  IEnumerator UpdateDeckCountLabelWithDelay(Hashtable _param, float _delay) {
    yield return new WaitForSeconds(_delay);
    ZZScene.Instance.BroadCastViewMessage("UpdateLabelDeckCount", _param);    
  }

  public void ProcessDrawToMax(Hashtable _param) {
    // Check need new deck or not
    ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

    float delay = 0;
    if (player.MaxHandSize - player.MinHandSize >= player.Deck.Count)
      delay += player.MaxDeckSize * 0.12f + 0.18f;
    delay += (player.MaxHandSize - player.MinHandSize) * 0.6f;

    // Hand data is refilled first because ShowFXHandDraw animates the returned new cards and reads
    // the updated deck size from the player.
    List<Hashtable> hands =  player.RefillHandCards();
    ShowFXHandDraw(hands);
  }

  public void ShowFXNewDeck(Hashtable _param) {
    this.StartCoroutine(ShowFXNewDeckWithDelay(0));
  }

  /// <summary>
  /// Builds a new deck and shows the shuffle status; on first dungeon entry or with a short hand it
  /// waits MaxDeckSize * 0.03 + 0.3 s (1.2 s for 30 cards) and then draws to MaxHandSize.
  /// </summary>
  IEnumerator ShowFXNewDeckWithDelay(float _delay) {
    ZZSoundManager.Instance.PlayEffect("SE_CD_DeckShuffle");
    ZZGlobalSingletonData<ZZDP_Game>.Instance.player.MakeNewDeck();
    float draw_deck_delay = 0.03f;
    float ready_time = 0;
    ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "Shuffle");

    ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
    ZZDP_Dungeon dungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;

    ready_time += player.MaxDeckSize * draw_deck_delay + 0.3f;

    if (dungeon.JustEntered || player.Hand.Count < player.MaxHandSize) {
      // Cleared before waiting so the first-entry draw happens only once.
      dungeon.JustEntered = false;

      yield return new WaitForSeconds(player.MaxDeckSize * draw_deck_delay + 0.3f);
      ProcessDrawToMax(new Hashtable());
      
      ready_time += (player.MaxHandSize - player.MinHandSize) * 0.2f;
    }
  }

  /// <summary>
  /// Delay lets the disabled look line up with the card's staggered draw tween.
  /// </summary>
  IEnumerator ShowMask(GameObject card, float delay) {
    yield return new WaitForSeconds(delay);
    card.SendMessage("ShowFXDisabled");
  }

  IEnumerator EnableCard(GameObject card, float delay) {
    yield return new WaitForSeconds(delay);
    card.SendMessage("ShowFXEnabled");
  }

  public void ShowCardHandMasks(Hashtable _param) {
    foreach(GameObject c in handCardPanels) {
      c.SendMessage("ShowFXDisabled");
    }
  }

  void ResetSelectedIndex() {
    lastSelectedIndex = -1;
  }

  /// <summary>
  /// Tweens only y by _ypos; callers pass +selectedMoveY to raise and -selectedMoveY to lower.
  /// </summary>
  void MoveSelectedCard(GameObject _object, float _ypos) {
    HOTween.To(_object.transform, selectedMoveTime,
               new TweenParms()
                 .Prop("localPosition",  new PlugVector3Y(_ypos, true))
                 .Ease(EaseType.Linear));
  }

  /// <summary>
  /// Lowers the previously raised card, raises this one, moves the arrow to it and flashes it. The
  /// arrow takes the card's current x, which the y-only tween leaves unchanged.
  /// </summary>
  public void ProcessCardSelected(Hashtable _param) {
    int index = (int)_param["Index"];

    GameObject cardObject = handCardPanels[index];
    Debug.Log("ProcessCardSelected: " + index);
    if (lastSelectedIndex != -1) {
      GameObject lastObject = handCardPanels[lastSelectedIndex]; 
      MoveSelectedCard(lastObject, -selectedMoveY);
    }
    MoveSelectedCard(cardObject, selectedMoveY);
    ShowSelectArrow(cardObject.transform.localPosition.x);
    cardObject.SendMessage("ShowFXFlash");
    lastSelectedIndex = index;
  }

  void DisableSelectArrow() {
    selectArrow.SetActive(false);
  }

  void ShowSelectArrow(float _positionx) {
    selectArrow.SetActive(true);
    Vector3 pos = selectArrow.transform.localPosition;
    pos.x = _positionx;
    selectArrow.transform.localPosition = pos;
  }

  /// <summary>
  /// Tweens only x, so cards slide sideways along their row.
  /// </summary>
  void MoveCardTo(GameObject _object, float _xpos) {
    HOTween.To(_object.transform, selectedMoveTime,
               new TweenParms()
                 .Prop("localPosition",  new PlugVector3X(_xpos), true)
                 .Ease(EaseType.EaseInCirc));
  }

  /// <summary>
  /// Spaces _basenumber cards around x 0 at cardXSize + paddingSize and renumbers them in list
  /// order. Odd 5: -98, -49, 0, 49, 98. Even 4: start -(2*49 - 24.5) = -73.5, then -24.5, 24.5,
  /// 73.5. Selection is cleared because indices shift.
  /// </summary>
  public void RearrangeHandCards(int _basenumber) {
    ResetSelectedIndex();
    float startposition = 0;
    int number = _basenumber;
    int start = (int)(number/2.0f);
    if (number % 2 == 1) {
      startposition -= start * (cardXSize + paddingSize);
    } else {
      startposition -= start * (cardXSize + paddingSize) - (cardXSize + paddingSize)/2.0f;
    } 
    
    int i=0;
    foreach(GameObject c in handCardPanels) {
      MoveCardTo(c,startposition);
      c.SendMessage("SetIndex", i++);
      startposition += cardXSize + paddingSize;
    }
  }

  /// <summary>
  /// Removes the card from the player's hand and the panel list at the same index so both stay
  /// aligned; the GameObject is not destroyed here.
  /// </summary>
  void DeleteHandCardAt(int _index) {
    // delete data
    ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
    game.player.RemoveHandCardAt(_index);

    // delete view
    handCardPanels.RemoveAt(_index);
  }
  /// <summary>
  /// The card and its data are read before DeleteHandCardAt, since afterwards the index points at
  /// the next card; the rest of the hand is dimmed and closes the gap.
  /// </summary>
  void ProcessCardAttack(Hashtable _param) {
    int index = (int)_param["Index"];
    Debug.Log("ProcessCardAttack");
    ZZVRP_Card card = handCardPanels[index].GetComponent<ZZVRP_Card>();
    if (lastSelectedIndex != -1) {
      GameObject lastObject = handCardPanels[lastSelectedIndex]; 
      MoveSelectedCard(lastObject, -selectedMoveY);
    }
    ResetSelectedIndex();
    DisableSelectArrow();
    ShowFXDisableHandCards();
    card.ShowFxCardAttack();


    ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
    Hashtable param = game.player.GetHandCardHashtableAt(index);
    DeleteHandCardAt(index);
    RearrangeHandCards(handCardPanels.Count);
  }

  /// <summary>
  /// Same steps as ProcessCardAttack, but the used card plays its disappear effect.
  /// </summary>
  void ProcessCardUse(Hashtable _param) {
    int index = (int)_param["Index"];
    Debug.Log("ProcessCardSelected");
    ZZVRP_Card card = handCardPanels[index].GetComponent<ZZVRP_Card>();
    if (lastSelectedIndex != -1) {
      GameObject lastObject = handCardPanels[lastSelectedIndex]; 
      MoveSelectedCard(lastObject, -selectedMoveY);
    }
    ResetSelectedIndex();
    DisableSelectArrow();
    ShowFXDisableHandCards();
    card.DisappearCard();
    
    ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
    Hashtable param = game.player.GetHandCardHashtableAt(index);
    DeleteHandCardAt(index);
    RearrangeHandCards(handCardPanels.Count);
  }

  void ShowFXDisableHandCards() {
    foreach (GameObject c in handCardPanels) {
      c.SendMessage("ShowFXDisabled");
    }
  }

  public void ShowFXEnableHandCards() {
    foreach (GameObject c in handCardPanels) {
      c.SendMessage("ShowFXEnabled");
    }
  }

  /// <summary>
  /// Unlike ShowFXEnableHandCards, the enable comes from coroutines, so it lands after this call
  /// returns.
  /// </summary>
  public void ShowFXEnableHand() {
    foreach (GameObject c in handCardPanels) {
      StartCoroutine(EnableCard(c, 0));
    }
  }

  public void FlashCurrentHand(Hashtable _param) {
    foreach (GameObject c in handCardPanels) {
      c.SendMessage("ShowFXFlash");
    }
  }

  public void FlashCardAtIndex(Hashtable _param) {
    // Reads the lowercase key index, unlike the Index key used by the selection handlers.
    int _index = (int)_param["index"];
    handCardPanels[_index].SendMessage("ShowFXFlash");
  }

  /// <summary>
  /// Panels are removed 0.4 s after their discard effect starts.
  /// </summary>
  public void ShowFXEnemyDiscard(Hashtable _param)
  {
    List<int> _discardIndex = (List<int>)_param["discardIndex"];
    int cardnum_discard = _discardIndex.Count;
    for (int i = 0; i < cardnum_discard; i++) {
      handCardPanels[_discardIndex[i]].SendMessage("ShowFXDiscardCard");
    }
    this.StartCoroutine(ProcessDiscardCleanupWithDelay(0.4f, _discardIndex));
  }

  /// <summary>
  /// Removes views only; player data is untouched. Sorting descending also reorders the caller's
  /// list and keeps lower indices valid during RemoveAt: [1, 3] removes 3, then 1.
  /// </summary>
  IEnumerator ProcessDiscardCleanupWithDelay(float _delay, List<int> _discardIndex) {
    yield return new WaitForSeconds(_delay);
    int delnum = _discardIndex.Count;
    _discardIndex.Sort((a, b) => { return -1 * a.CompareTo(b);});

    for (int i = 0; i < delnum; i++) {
      handCardPanels[_discardIndex[i]].SendMessage("RemoveSelf");
      handCardPanels.RemoveAt(_discardIndex[i]);
    }
    RearrangeHandCards(handCardPanels.Count);
  }

  public void ProcessDeselectHand(Hashtable _param) {
    ResetSelectedIndex();
    DisableSelectArrow(); 
    ShowFXDisableHandCards();
  }

  /// <summary>
  /// Lets ShowFXHandDraw time label updates to each card's staggered arrival.
  /// </summary>
  public IEnumerator RefreshHandCountLabelsWithDelay(Hashtable _param, float _delay) {
    yield return new WaitForSeconds(_delay);
    RefreshHandCountLabels(_param);
  }

  /// <summary>
  /// Hand shows as count/max and draws as cards above MinHandSize, floored at 0: hand 5, min 3
  /// gives 2; hand 2 gives 0. The same Hashtable, with its deckCount, goes on to the deck label.
  /// </summary>
  public void RefreshHandCountLabels(Hashtable _param) {
    ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
    int handcount = (int)_param["handCount"];
    labels["Label - HandCount"].Text = handcount + "/" + player.MaxHandSize;
    int drawcount = Mathf.Max(0, handcount - player.MinHandSize);
    labels["Label - DrawCount"].Text = drawcount.ToString();

    ZZScene.Instance.BroadCastViewMessage("UpdateLabelDeckCount", _param);
  }
}
