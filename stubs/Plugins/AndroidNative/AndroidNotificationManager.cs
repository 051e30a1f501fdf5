// Stand-in for the Android Native plug-in's local notifications and toasts (AndroidNotificationManager,
// AndroidNotificationBuilder). Scheduled notifications are kept in a list; toasts are printed.
using System;
using System.Collections.Generic;

public class AndroidNotificationManager : SA.Common.Pattern.Singleton<AndroidNotificationManager>
{
	/// <summary>The notifications waiting to fire, in the order they were scheduled.</summary>
	public List<AndroidNotificationBuilder> Scheduled { get; } = new List<AndroidNotificationBuilder>();

	public int ScheduleLocalNotification(AndroidNotificationBuilder builder)
	{
		Scheduled.Add(builder);
		Console.WriteLine("[notification] #" + builder.Id + " in " + builder.Delay + "s: " + builder.Title + ": " + builder.Message);
		return builder.Id;
	}

	public void CancelLocalNotification(int id, bool clearFromBar)
	{
		Scheduled.RemoveAll(n => n.Id == id);
	}

	public void CancelAllLocalNotifications()
	{
		Scheduled.Clear();
	}

	public void ShowToastNotification(string text)
	{
		Console.WriteLine("[toast] " + text);
	}
}

public class AndroidNotificationBuilder
{
	public AndroidNotificationBuilder(int id, string title, string message, int delaySeconds)
	{
		Id = id;
		Title = title;
		Message = message;
		Delay = delaySeconds;
	}

	public int Id { get; private set; }
	public string Title { get; private set; }
	public string Message { get; private set; }
	public int Delay { get; private set; }
	public string IconName { get; private set; }
	public string LargeIcon { get; private set; }

	public void SetIconName(string name) { IconName = name; }

	public void SetLargeIcon(string name) { LargeIcon = name; }
}
