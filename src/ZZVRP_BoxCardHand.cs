/*
 * Plays the box-card hand sequence: cards are spawned and slid into a row, flipped face down and
 * stacked for a shuffle, spread out again to blink for a choice, and then the chosen card is
 * revealed. Each public Show method starts a coroutine. All of them reach the cards through
 * cardHandObj, so the draw must run before the shuffle, flash or use routines. The cards are
 * driven only through SendMessage, and the fixed waits pace each step against the card tweens.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.Scene;
using solvoLix.View;
using UnityEngine;

public class ZZVRP_BoxCardHand : ZZViewReceiverPanel
{
    /// <summary>
    /// Holds the card panels by hand slot. DrawBoxCard writes each slot, and the other routines
    /// read them by index, so a slot left null would fail there.
    /// </summary>
    private List<GameObject> cardHandObj = new List<GameObject>();

    // Card Box
    public void ShowFXBoxCardHandDraw(Hashtable _param)
    {
        StartCoroutine(ProcessBoxCardHandDraw(_param));
    }

    private IEnumerator ProcessBoxCardHandDraw(Hashtable _param)
    {
        // Indexes 0 to 4 are read below, so cardHand needs at least five entries and
        // MaxHandBoxSize must be at least five for cardHandObj[4] to exist.
        List<ZZDP_Card.CardBoxType> cardHand = (List<ZZDP_Card.CardBoxType>)_param["cardHand"];
        for (int i = 0; i < ZZGlobalSingletonData<ZZDP_Game>.Instance.player.MaxHandBoxSize; i++)
        {
            cardHandObj.Add(null);
        }
        float delay = 0.06f;
        int index;

        // Cards appear in the order 2, 0, 1, 3, 4, 0.06 seconds apart, starting from the middle
        // slot.
        index = 2;
        DrawBoxCard(cardHand[index], index);
        yield return new WaitForSeconds(delay);

        index = 0;
        DrawBoxCard(cardHand[index], index);
        yield return new WaitForSeconds(delay);

        index = 1;
        DrawBoxCard(cardHand[index], index);
        yield return new WaitForSeconds(delay);

        index = 3;
        DrawBoxCard(cardHand[index], index);
        yield return new WaitForSeconds(delay);

        index = 4;
        DrawBoxCard(cardHand[index], index);
    }

    private void DrawBoxCard(ZZDP_Card.CardBoxType _type, int _index)
    {
        GameObject origin = Resources.Load<GameObject>("CardPanel");
        GameObject panel = Instantiate(origin);
        panel.transform.parent = transform;
        // Slots sit 50 units apart starting at x 50, so slot 2 spawns at (150, 575) and then
        // slides down to y 335.
        panel.transform.localPosition = new Vector3(50 + _index * 50, 575, -1);
        panel.GetComponent<BoxCollider>().center = new Vector3(23.5f, -35, 0);
        Transform anchor = panel.transform.FindChildWithName("AniAnchor - CardPanel");
        anchor.localPosition = new Vector3(4, -3, -1);
        anchor.GetComponent<ZZGUIModifierAlpha>().Alpha = 1f;
        Hashtable param = new Hashtable();
        param.Add("Card_Type", _type);
        // The panel's SetIndex also forwards SetButtonIndex itself, and ShowBoxCard reads the
        // "Card_Type" key set above to pick the face sprite.
        panel.SendMessage("SetIndex", _index);
        panel.SendMessage("SetButtonIndex", _index);
        panel.SendMessage("ShowBoxCard", param);
        cardHandObj[_index] = panel;
        ZZSoundManager.Instance.PlayEffect("SE_BX_CardAppear");
        HOTween.To(panel.transform, 0.12f, new TweenParms().Prop("localPosition", new Vector3(50 + _index * 50, 335, -1), false).Ease(EaseType.Linear));
    }

    public void ShowFXBoxCardHandShuffle(Hashtable _param)
    {
        StartCoroutine(ProcessShuffle(_param));
    }

    private IEnumerator ProcessShuffle(Hashtable _param)
    {
        // Flips every card face down one at a time and stacks them on the middle card for 0.96
        // seconds while the Shuffle message shows. It then spreads them back to their slots, makes
        // them blink under the Choose message and turns touch back on.
        Hashtable msg = new Hashtable();
        msg.Add("name", "Shuffle");
        ZZScene.Instance.BroadCastViewMessage("ShowFXMessage", msg);
        for (int i = 0; i < ZZGlobalSingletonData<ZZDP_Game>.Instance.player.MaxHandBoxSize; i++)
        {
            cardHandObj[i].SendMessage("FlipCardBack", _param);
            yield return new WaitForSeconds(0.06f);
        }
        for (int i = 0; i < ZZGlobalSingletonData<ZZDP_Game>.Instance.player.MaxHandBoxSize; i++)
        {
            // Vector3 is a struct, so each tween gets the middle card's position as it is at that
            // call, and card 2 tweens to where it already is.
            HOTween.To(cardHandObj[i].transform, 0.12f, new TweenParms().Prop("localPosition", cardHandObj[2].transform.localPosition, false).Ease(EaseType.Linear));
        }
        yield return new WaitForSeconds(0.12f + 0.84f);
        msg = new Hashtable();
        ZZScene.Instance.BroadCastViewMessage("HideFXMessage", msg);
        for (int i = 0; i < ZZGlobalSingletonData<ZZDP_Game>.Instance.player.MaxHandBoxSize; i++)
        {
            HOTween.To(cardHandObj[i].transform, 0.12f, new TweenParms().Prop("localPosition", new Vector3(50 + i * 50, 335, -1), false).Ease(EaseType.Linear));
        }
        yield return new WaitForSeconds(0.12f);
        msg = new Hashtable();
        msg.Add("name", "Choose");
        ZZScene.Instance.BroadCastViewMessage("ShowFXMessage", msg);
        for (int i = 0; i < ZZGlobalSingletonData<ZZDP_Game>.Instance.player.MaxHandBoxSize; i++)
        {
            cardHandObj[i].SendMessage("ShowFXBlink");
        }
        ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable(true);
    }

    public void ShowFXCardBoxUse(Hashtable _param)
    {
        StartCoroutine(ProcessCardBoxUse(_param));
    }

    public void ShowBoxHandFlash(Hashtable _param)
    {
        for (int i = 0; i < ZZGlobalSingletonData<ZZDP_Game>.Instance.player.MaxHandBoxSize; i++)
        {
            cardHandObj[i].SendMessage("ShowFXFlash");
        }
    }

    private IEnumerator ProcessCardBoxUse(Hashtable _param)
    {
        for (int i = 0; i < ZZGlobalSingletonData<ZZDP_Game>.Instance.player.MaxHandBoxSize; i++)
        {
            // HideFXBlink kills the blink tween, so ShowFXBlink must already have run on every
            // card, as the shuffle does.
            cardHandObj[i].SendMessage("HideFXBlink");
        }
        yield return new WaitForSeconds(0.03f);

        int id = (int)_param["index"];
        cardHandObj[id].SendMessage("ShowFXFlash");
        yield return new WaitForSeconds(0.03f + 0.12f + 0.3f);

        for (int i = 0; i < ZZGlobalSingletonData<ZZDP_Game>.Instance.player.MaxHandBoxSize; i++)
        {
            if (i != id)
            {
                // The cards that were not chosen are squashed to zero width one after another,
                // 0.09 seconds each.
                HOTween.To(cardHandObj[i].transform, 0.09f, new TweenParms().Prop("localScale", new Vector3(0, 1, 1), false).Ease(EaseType.Linear));
                yield return new WaitForSeconds(0.09f);
            }
        }
        yield return new WaitForSeconds(0.3f);

        // Hashtable.Add throws if "delay" is already present, so the caller's table must not carry
        // it. FlipBoxCardFront also reads "Card_Type" from this same table.
        _param.Add("delay", 0.09f);
        cardHandObj[id].SendMessage("FlipBoxCardFront", _param);
        yield return new WaitForSeconds(0.09f);
        // The flip takes two 0.09-second halves, and the chosen card is hidden about 1.08 seconds
        // after the flip starts.
        yield return new WaitForSeconds(0.99f);

        cardHandObj[id].SetActive(false);
    }
}
