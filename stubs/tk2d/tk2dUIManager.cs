// Stand-in for 2D Toolkit's tk2dUIManager: always there (on a hidden object, made again after a reset); enabled is the touch lock.
using UnityEngine;

public class tk2dUIManager : MonoBehaviour
{
	static tk2dUIManager instance;

	public static tk2dUIManager Instance
	{
		get
		{
			if (instance == null)
			{
				var go = new GameObject("tk2dUIManager") { hidden = true };
				DontDestroyOnLoad(go);
				instance = go.AddComponent<tk2dUIManager>();
			}
			return instance;
		}
	}

	public bool InputEnabled { get; set; } = true;
}
