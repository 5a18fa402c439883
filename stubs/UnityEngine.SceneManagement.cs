// Stand-in for Unity's scene manager (UnityEngine.SceneManagement). No other scene ships, so
// loading one only prints its name.
using System;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Console.WriteLine("LoadScene " + sceneName);
		}
	}
}
