// Stand-in for the Adjust SDK (com.adjust.sdk): attribution and event tracking, not rebuilt. It keeps every event it was asked to track.
using System.Collections.Generic;

namespace com.adjust.sdk
{
	public static class Adjust
	{
		/// <summary>Every event tracked so far, oldest first.</summary>
		public static readonly List<AdjustEvent> trackedEvents = new List<AdjustEvent>();

		public static void trackEvent(AdjustEvent adjustEvent)
		{
			trackedEvents.Add(adjustEvent);
		}
	}

	public class AdjustEvent
	{
		public readonly string eventToken;
		public double? revenue;
		public string currency;

		public AdjustEvent(string eventToken)
		{
			this.eventToken = eventToken;
		}

		public void setRevenue(double amount, string currency)
		{
			revenue = amount;
			this.currency = currency;
		}
	}
}
