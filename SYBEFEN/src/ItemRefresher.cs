/*
 * Refills a capped item count on a timer. Callers report count changes through OnItemAmountChanged
 * and poll CheckForChange, which invokes the refresh callback once per elapsed interval without
 * going above the cap. The class also works out when the cap will be reached and formats a
 * countdown string.
 */
using System;
using UnityEngine;

public class ItemRefresher 
{
	/// <summary>
	/// -1 means no count has been reported yet; CheckForChange does nothing until
	/// OnItemAmountChanged sets it.
	/// </summary>
	public int lastItemCount = -1;
	private Action onShouldRefreshItem;

	private DateTime refreshTime = DateTime.Now;
	private float refreshAfterMinutes = 0.2f;
	private int itemMaxRefreshableCount = 4;
	
    public ItemRefresher(Action onShouldRefreshItem, float refreshAfterMinutes, int itemMaxRefreshableCount) {
        this.onShouldRefreshItem = onShouldRefreshItem;
		this.itemMaxRefreshableCount = itemMaxRefreshableCount;
		this.refreshAfterMinutes = refreshAfterMinutes;
		this.refreshTime = DateTime.Now.AddMinutes(refreshAfterMinutes);
    }

	public void CheckForChange()
	{
		if(lastItemCount < 0) {
			return;
		}

		int refreshItemCount = GetTimerExpiredCount();
		bool shouldRefreshItem = lastItemCount < itemMaxRefreshableCount && refreshItemCount > 0;
		if(shouldRefreshItem) {
			// Example: with a cap of 4, a count of 2 and three intervals elapsed, only 2 callbacks
			// fire. The timer then restarts from now, so any part-interval already elapsed is
			// dropped.
			int refreshCount = Mathf.Min(refreshItemCount, itemMaxRefreshableCount - lastItemCount);
			for(int i = 0; i < refreshCount; i++) {
				onShouldRefreshItem();
			}

			refreshTime = DateTime.Now.AddMinutes(refreshAfterMinutes);
		}
	}

	public void OnItemAmountChanged(int newAmount, int oldAmount)
	{
		// The timer restarts only when the count drops from full. For example, 4 to 3 restarts it,
		// while 3 to 2 keeps the running timer.
		bool shouldUpdateRefreshDate = oldAmount == itemMaxRefreshableCount && newAmount < itemMaxRefreshableCount;
		if(shouldUpdateRefreshDate) {
			refreshTime = DateTime.Now.AddMinutes(refreshAfterMinutes);
		}

		lastItemCount = newAmount;
	}

	public bool IsMaxItemCount
	{
		get
		{
			return lastItemCount >= itemMaxRefreshableCount;
		}
	}

	public DateTime RefreshDate
	{
		get
		{
			return refreshTime;
		}

		set
		{
			refreshTime = value;
		}
	}

	public DateTime MaxItemCountDate
	{
		get
		{
			if(lastItemCount >= itemMaxRefreshableCount) {
				return DateTime.MaxValue;
			}

			var date = RefreshDate;
			// Minus one because RefreshDate already delivers the first item. For example, a count
			// of 1 with a cap of 4 gives RefreshDate plus two intervals.
			int refreshCount = itemMaxRefreshableCount - lastItemCount - 1;
			for (int i = 0; i < refreshCount; i++)
			{
				date = date.AddMinutes(refreshAfterMinutes);
			}

			return date;
		}
	}

	public string TimeUntilRefreshAsString
	{
		get
		{
			TimeSpan t = TimeUntilRefresh;
			string formattedString = string.Empty;

			// Whole minutes are truncated and zero or negative parts are left out, so 65 seconds
			// reads "1m 5s" and an expired timer gives an empty string.
			string minsString = TimeComponent((int)t.TotalMinutes, "m");
			string secondString = TimeComponent(t.Seconds, "s");

			if (minsString != null)
				formattedString += minsString + " ";
			if (secondString != null)
				formattedString += secondString;

			if (lastItemCount >= itemMaxRefreshableCount) {
				formattedString = string.Empty;
			}

			return formattedString;
		}
	}
	
	TimeSpan TimeUntilRefresh
	{
		get
		{
			return refreshTime - DateTime.Now;
		}
	}

	int GetTimerExpiredCount()
	{
		bool isTimerExpiredAtLeastOnce = DateTime.Now > refreshTime;
		if (isTimerExpiredAtLeastOnce)
		{
			var expiredTimeTotalSeconds = (DateTime.Now - refreshTime).TotalSeconds;
			float refreshAfterSeconds = refreshAfterMinutes * 60f;
			// This counts the whole intervals past refreshTime plus the one that ended at
			// refreshTime. With 0.2 minutes (12 s) and 30 s overdue, the result is 2 + 1 = 3.
			int times = (int)(expiredTimeTotalSeconds / refreshAfterSeconds);

			return times + 1;
		}

		return 0;
	}

	string TimeComponent(int value, string name)
	{
		return value > 0 ? value + name : null;
	}
}
