// Stand-in for the engine's ad service (UnityEngine.Advertisements): no network and no real ads.
// Every zone is ready from the frame after Initialize; an ad is a placeholder that shows for
// three seconds of the unscaled clock.
using System;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		const float adLength = 3f;
		static int readyFrame;
		static float showEnd;

		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId)
		{
			isInitialized = true;
			readyFrame = Time.frameCount + 1;
		}

		public static bool IsReady(string zoneId)
		{
			return isInitialized && Time.frameCount >= readyFrame;
		}

		public static void Show(string zoneId)
		{
			showEnd = Time.unscaledTime + adLength;
			Console.WriteLine("[ad] " + zoneId + " shows for " + adLength + " s");
		}

		public static bool isShowing
		{
			get { return Time.unscaledTime < showEnd; }
		}

		internal static void Reset()
		{
			isInitialized = false;
			showEnd = 0f;
		}
	}
}
