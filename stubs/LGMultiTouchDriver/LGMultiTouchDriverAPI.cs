// Stand-in for the LG multi-touch screen driver's API, a device that is not here. ValdeFen suspends the
// driver's touch events while a popup is open and resumes them when it closes; this stand-in keeps the
// suspend count, so IsSuspendEvent tells the caller whether a Resume is still owed. No touch events exist.
namespace LGMultiTouchDriver
{
    public static class LGMultiTouchDriverAPI
    {
        private static readonly object sync = new object();
        private static int suspendCount;

        public static bool IsSuspendEvent
        {
            get { lock (sync) return suspendCount > 0; }
        }

        public static void Suspend()
        {
            lock (sync) suspendCount++;
        }

        public static void Resume()
        {
            lock (sync)
            {
                if (suspendCount > 0)
                    suspendCount--;
            }
        }
    }
}
