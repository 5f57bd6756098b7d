// Stand-in for NGUI's EventDelegate: a callback held in a list (button clicks, tween ends, value changes); one-shot entries leave the list after they run.
using System.Collections.Generic;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public bool oneShot;

	private Callback mCallback;

	public EventDelegate(Callback callback)
	{
		mCallback = callback;
	}

	public bool Execute()
	{
		if (mCallback == null)
		{
			return false;
		}
		mCallback();
		return true;
	}

	/// <summary>
	/// Replaces the list's contents with this one callback.
	/// </summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback, bool oneShot = false)
	{
		if (list == null)
		{
			return null;
		}
		list.Clear();
		return Add(list, callback, oneShot);
	}

	/// <summary>
	/// Appends the callback unless the list already holds it.
	/// </summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
	{
		if (list == null)
		{
			return null;
		}
		foreach (EventDelegate existing in list)
		{
			if (existing != null && existing.mCallback != null && existing.mCallback.Equals(callback))
			{
				existing.oneShot &= oneShot;
				return existing;
			}
		}
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

	/// <summary>
	/// Runs every callback that is in the list when the call starts and still in it when its turn
	/// comes; one-shot callbacks leave the list as they run. An exception goes to the caller
	/// (the engine reports one thrown from a message or Update), and the rest do not run.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null || list.Count == 0)
		{
			return;
		}
		EventDelegate[] snapshot = list.ToArray();
		foreach (EventDelegate del in snapshot)
		{
			if (del == null || !list.Contains(del))
			{
				continue;
			}
			if (del.oneShot)
			{
				list.Remove(del);
			}
			del.Execute();
		}
	}
}
