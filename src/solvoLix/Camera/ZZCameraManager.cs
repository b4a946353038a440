using UnityEngine;

namespace solvoLix.Camera
{
	/// <summary>
	/// Switches between the game's named cameras. The cameras belong to the scenes, which are not
	/// here, so a switch is only logged.
	/// </summary>
	public class ZZCameraManager : ZZGlobalSingletonData<ZZCameraManager>
	{
		public void Activate(string _cameraName)
		{
			Debug.Log("camera: " + _cameraName);
		}
	}
}
