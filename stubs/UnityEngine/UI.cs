// Stand-in for the Unity engine's UI, social platform and analytics parts (UnityEngine.UI, UnityEngine.SocialPlatforms, UnityEngine.Analytics).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		/// <summary>
		/// Does nothing here, while Unity fades the graphic's alpha over the duration.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.SocialPlatforms
{
	public struct Range
	{
		public int from, count;
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
		{
			string pairs = eventData == null ? "" : string.Join(" ", eventData.Select(p => p.Key + "=" + p.Value));
			Debug.Log(("analytics: " + customEventName + " " + pairs).TrimEnd());
			return AnalyticsResult.Ok;
		}
	}
}
