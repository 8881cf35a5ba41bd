/*
 * Builds the user timers once and then parks the main thread indefinitely, so the process stays
 * alive until it is killed.
 */
using ICU.BOL;
using System.Threading;

namespace ICU
{
    internal class Program
    {
        private static readonly UserTimers timers = new UserTimers();

        private static void Main()
        {
            timers.BuildTimers();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
