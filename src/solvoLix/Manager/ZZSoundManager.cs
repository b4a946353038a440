using System.Collections.Generic;
using UnityEngine;

namespace solvoLix.Manager
{
	/// <summary>
	/// Plays music and sound effects by name and keeps their volumes. There is no audio here, so
	/// each sound played is logged as one line "sound: NAME".
	/// </summary>
	public class ZZSoundManager : ZZGlobalSingletonData<ZZSoundManager>
	{
		public float currentBGMVolume = 1f;
		public float currentEffectVolume = 1f;

		// Sound name -> clip resource path. There are no clips here, so the table is empty.
		private Dictionary<string, object> soundList = new Dictionary<string, object>();

		public void LoadSoundList(Dictionary<string, object> _soundList)
		{
			soundList = _soundList;
		}

		/// <param name="_flag">The game passes false; what it selected is not known.</param>
		public void PlayEffect(string _name, bool isLoop = false, bool _flag = false, float _volume = 1f)
		{
			Play(_name);
		}

		public void PlayBGM(string _name, bool _isLoop = true)
		{
			Play(_name);
		}

		public void PlayClip(AudioClip _clip, bool _isLoop, bool _isBGM)
		{
			Play(_clip.name);
		}

		public void PlayClip(string _name, bool _isLoop, bool _isBGM)
		{
			Play(_name);
		}

		public void SetVolumeBGM(float _volume)
		{
			currentBGMVolume = _volume;
		}

		public void SetVolumeEffect(float _volume)
		{
			currentEffectVolume = _volume;
		}

		private void Play(string _name)
		{
			Debug.Log("sound: " + _name);
		}
	}
}
