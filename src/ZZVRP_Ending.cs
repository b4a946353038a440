using solvoLix.Manager;
using solvoLix.Scene;
using solvoLix.View;
using System.Collections;
using UnityEngine;

public class ZZVRP_Ending : ZZViewReceiverPanel
{
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		// Picks the ending art by the current language.
		this.sprites["Sprite - Ending"].SpriteName = ZZLocalizationManager.Instance.Get("Illust_5000Clear");		
	}

	/// <summary>
	/// Shows the ending.
	/// </summary>
	/// <param name="_parameter">Parameter.</param>
	public void ShowEnding(Hashtable _parameter)
	{
		this.StartCoroutine(this.ShowFXEnding(_parameter));
	}

	/// <summary>
	/// Shows the FX ending.
	/// </summary>
	/// <returns>The FX ending.</returns>
	/// <param name="_parameter">Parameter.</param>
	private IEnumerator ShowFXEnding(Hashtable _parameter)
	{
		ZZScene.Instance.BroadCastViewMessage("ShowFXFlashLong", new Hashtable());
		yield return new WaitForSeconds(.99f);

		// Moves the panel into view once the flash is near its peak, about 0.99 seconds in, so the
		// jump in position is hidden.
		this.transform.localPosition = new Vector3(0f, 0f, -100f);

		// The sound, gold effect and button follow at about 3.3 and 4.5 seconds from the start.
		yield return new WaitForSeconds(2.31f);

		ZZSoundManager.Instance.PlayEffect("SE_UI_Gratz", false, false, 1f);
		this.guiObjects["FX_Gratz_Gold"].SetActive(true);

		yield return new WaitForSeconds(1.2f);
		this.guiObjects["Button - Ending"].SetActive(true);
	}

	/// <summary>
	/// Hides the ending.
	/// </summary>
	/// <param name="_parameter">Parameter.</param>
	public void HideEnding(Hashtable _parameter)
	{
		// Parks the panel 700 units up, off screen, keeping the same depth used when shown.
		this.transform.localPosition = new Vector3(0f, 700f, -100f);
		this.guiObjects["Button - Ending"].SetActive(false);
	}
}
