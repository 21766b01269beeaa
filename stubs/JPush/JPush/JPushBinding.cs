// Stand-in for the JPush plugin's JPushBinding: no push service; local notifications are kept by id
// and never shown.
using System.Collections.Generic;

namespace JPush
{
	public class JPushBinding
	{
		private static readonly Dictionary<int, string> s_localNotifications = new Dictionary<int, string>();

		public static void setDebug(bool enable)
		{
		}

		public static void initJPush(string gameObject, string func)
		{
		}

		/// <summary>Keeps the notification under its id; broadcastTime is in seconds from now.</summary>
		public static void addLocalNotification(int builderId, string content, string title, int notiId, int broadcastTime, string extrasStr)
		{
			s_localNotifications[notiId] = title + ": " + content;
		}

		public static void removeLocalNotification(int notiId)
		{
			s_localNotifications.Remove(notiId);
		}

		public static void clearAllNotifications()
		{
			s_localNotifications.Clear();
		}
	}
}
