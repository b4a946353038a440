// Stand-in for the Igaworks analytics plug-in (IgaworksUnityAOS): each call only logs.
using UnityEngine;

namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		public static void InitPlugin()
		{
			Debug.Log("Igaworks: InitPlugin");
		}

		public static class Common
		{
			public static void startApplication()
			{
				Debug.Log("Igaworks: startApplication");
			}
		}

		public static class Adbrix
		{
			public static void firstTimeExperience(string name)
			{
				Debug.Log("Igaworks: firstTimeExperience " + name);
			}

			public static void retention(string name)
			{
				Debug.Log("Igaworks: retention " + name);
			}

			public static void retention(string name, string subName)
			{
				Debug.Log("Igaworks: retention " + name + " " + subName);
			}
		}
	}
}
