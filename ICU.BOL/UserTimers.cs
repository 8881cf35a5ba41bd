using System;
using System.Threading;

namespace ICU.BOL
{
    internal class UserTimers
    {
        private Timer tmCheckHardware;
        private Config config;
        private bool? screenOn;

        /// <summary>
        /// Loads the display's Config once and checks the screen's schedule at once, then every minute.
        /// </summary>
        public void BuildTimers()
        {
            config = new Config();
            tmCheckHardware = new Timer(CheckHardware, null, 0, 60000);
        }

        private void CheckHardware(object state)
        {
            var activeTime = new ActiveTime(config.ScreenID.ToString());
            bool on = activeTime.StartupTime <= DateTime.Now && activeTime.ShutdownTime > DateTime.Now;
            if (screenOn != on)
                screenOn = on ? Screens.On() : Screens.Off();
        }
    }
}
