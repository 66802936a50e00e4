// Stand-in for the handheld's backlight and idle-timer API, which this machine does not have.
// It reports no idle timeout, so Form1 keeps its timer's own interval, and does nothing else.
namespace PDASudoku
{
	public class BackLight
	{
		public static int GetTimeout()
		{
			return 0;
		}

		public static void On()
		{
		}

		public static void Release()
		{
		}

		public static void SystemIdleTimerReset()
		{
		}
	}
}
