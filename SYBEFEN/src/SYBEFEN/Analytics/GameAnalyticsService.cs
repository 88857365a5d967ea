/*
 * Turns the project's analytics event types into GameAnalytics SDK calls, with one Post overload
 * per event type. Progression IDs are split into up to three tiers, and status and flow enums are
 * mapped, throwing for any value that has no mapping.
 */
using System;
using GameAnalyticsSDK;

namespace SYBEFEN.Analytics {
	/// <summary>
	/// Communicates Analytics events to the backend servers of GameAnalytics.
	/// </summary>
	public class GameAnalyticsService : IAnalyticsService {
		private const char ID_SEPARATOR = ':';

		public void Post(CustomEvent evnt) => GameAnalytics.NewDesignEvent(evnt.ID);

		public void Post(ProgressionEvent evnt) {
			var progressionStatus = ConvertProgressionStatus(evnt.Status);
			// Splitting always yields at least one part. So "world1:level3" gives the tiers
			// "world1", "level3" and null, and an ID with no colon fills only the first tier.
			var ids = evnt.ID.Split(ID_SEPARATOR);
			var progressionID01 = ids.Length > 0 ? ids[0] : null;
			var progressionID02 = ids.Length > 1 ? ids[1] : null;
			var progressionID03 = ids.Length > 2 ? ids[2] : null;
			// The check runs after splitting but before anything is sent, so a four-part ID posts
			// nothing.
			if (ids.Length > 3) throw new ArgumentException($"IDs for Progression Events can constist of max 3 parts. Eg: 'part1{ID_SEPARATOR}part2{ID_SEPARATOR}part3'");
			GameAnalytics.NewProgressionEvent(progressionStatus, progressionID01, progressionID02, progressionID03);
		}

		GAProgressionStatus ConvertProgressionStatus(ProgressionStatus progressionStatus) {
			switch (progressionStatus) {
				case ProgressionStatus.Start: return GAProgressionStatus.Start;
				case ProgressionStatus.Complete: return GAProgressionStatus.Complete;
				case ProgressionStatus.Fail: return GAProgressionStatus.Fail;
				default: throw new ArgumentOutOfRangeException($"Progression status {progressionStatus} not supported.");
			}
		}

		/// <summary>
		/// The cart type argument is always null here.
		/// </summary>
		public void Post(RevenueEvent evnt) => GameAnalytics.NewBusinessEvent(evnt.Currency, evnt.Price, evnt.Category, evnt.ID, null);

		public void Post(ResourceEvent evnt) {
			var gaFlowType = ConvertResourceFlow(evnt.Flow);
			GameAnalytics.NewResourceEvent(gaFlowType, evnt.Currency, evnt.Amount, evnt.Category, evnt.ID);
		}

		GAResourceFlowType ConvertResourceFlow(ResourceFlow flowType) {
			switch (flowType) {
				case ResourceFlow.Source: return GAResourceFlowType.Source;
				case ResourceFlow.Sink: return GAResourceFlowType.Sink;
				// Only Source and Sink are mapped; any other value throws before the SDK is
				// called.
				default: throw new IndexOutOfRangeException($"Resource flow {flowType} not supported.");
			}
		}
	}

}
