// Stand-in for the maio video-ad SDK (Maio). It reaches no network and plays no video: Show
// prints that the video ad is shown and raises the events of an ad watched to its end.
using System;

public static class Maio
{
	public static event Action OnInitialized;
	public static event Action<string, bool> OnChangedCanShow;
	public static event Action<string> OnStartAd;
	public static event Action<string, int, bool, string> OnFinishedAd;
	public static event Action<string> OnClickedAd;
	public static event Action<string> OnClosedAd;
	public static event Action<string, string> OnFailed;
	private static bool started;

	public static void Start(string mediaId)
	{
		started = true;
		OnInitialized?.Invoke();
	}

	public static bool CanShow()
	{
		return started;
	}

	public static void Show()
	{
		Console.WriteLine("Video ad shown");
		OnStartAd?.Invoke("");
		OnFinishedAd?.Invoke("", 0, false, "");
		OnClosedAd?.Invoke("");
	}
}
