/*
 * Animates walking through the dungeon: one scale animation, walk sound and 0.1-second pause per
 * five units of distance, each step waiting for the animation to finish before the next.
 */
using UnityEngine;
using System.Collections;

using solvoLix.Manager;

public class ZZVRP_DungeonBG : solvoLix.View.ZZViewReceiverPanel {
	public void UpdateWalkDungeon(Hashtable _parameter){
		StartCoroutine(ShowWalkDungeonByDelay(_parameter));
	}
	
	public IEnumerator ShowWalkDungeonByDelay(Hashtable _parameter){
		var dist = (int)_parameter["dist"];
		// Integer division: dist 12 gives two steps, and anything below 5 gives none.
		int loopNum = dist/5;
		
		for(int i = 0 ; i < loopNum ; ++i){
			GetComponent<Animation>().Play("Scale_DungeonBG");
			
			while(GetComponent<Animation>().isPlaying){
				yield return new WaitForEndOfFrame();
			}
			
			ZZSoundManager.Instance.PlayEffect(
				"SE_DN_Walk",
				false,
				false,
				1.0f);
			
			yield return new WaitForSeconds(0.1f);
		}
	}
}
