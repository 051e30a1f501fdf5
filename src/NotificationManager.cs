/*
 * Schedules and cancels Android local notifications through AndroidNotificationManager and
 * remembers the scheduled id under one preferences key. The static SetNotification forwards only
 * when GameManager.isLocalPush is set. The instance method cancels earlier notifications before it
 * schedules a new one, then stores the id that scheduling returns.
 */
using UnityEngine;
using System.Collections;
using SA.Common.Pattern;
using SA.Common.Util;

public class NotificationManager : Singleton<NotificationManager>
{
	public static void SetNotification(string notificationName, string title, string messages, int reservationTime)
	{
		if (GameManager.isLocalPush)
		{
			instance.setNotification(notificationName, title, messages, reservationTime);
		}
	}

	public static void CancleNotification()
	{
		instance.cancleNotification();
	}

	public void setNotification(string notificationName, string title, string messages, int reservationTime)
	{
		// A fresh id is kept only when no id has been saved; otherwise the saved id is reused, and
		// that notification is cancelled first.
		int NoticeID = IdFactory.NextId;
		if (NSPlayerPrefs.HasKey("BonusCoinNotificationID"))
		{
			NoticeID = NSPlayerPrefs.GetInt("BonusCoinNotificationID");
			cancleNotification(NoticeID);
		}
		else
			cancleNotification();

		AndroidNotificationBuilder builder = new AndroidNotificationBuilder(NoticeID, title, messages, reservationTime);

		// Sets icon for Small Notification Icon;
		builder.SetIconName("notification_icon");
		// Sets icon for Large Notification Icon;
		builder.SetLargeIcon("icon");

		int ScheduledNotificationID = AndroidNotificationManager.Instance.ScheduleLocalNotification(builder);
		NSPlayerPrefs.SetInt("BonusCoinNotificationID", ScheduledNotificationID);

		EditorDebug.Log("Notification Set complete! Name : " + notificationName);
	}

	public void cancleNotification(int noticeID = -1)
	{
		// Negative ids, including the default -1, skip the single cancel; every call then clears
		// all pending local notifications.
		if (noticeID >= 0)
		{
			AndroidNotificationManager.Instance.CancelLocalNotification(noticeID, true);
		}
		AndroidNotificationManager.Instance.CancelAllLocalNotifications();
	}

	private IEnumerator editorNotification(int reservationTime)
	{
		while (true)
		{
			yield return new WaitForSeconds(reservationTime);
			EditorDebug.Log("Notification!!!!!!");

			break;
		}
	}
}
