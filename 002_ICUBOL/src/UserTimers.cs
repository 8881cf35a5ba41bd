using System.Threading;

namespace ICU.BOL
{
    internal class UserTimers
    {
        private Timer tmCheckHardware;

        /// <summary>
        /// This method has no body, so the timer field is never started here.
        /// </summary>
        public void BuildTimers()
        {
        }
    }
}
