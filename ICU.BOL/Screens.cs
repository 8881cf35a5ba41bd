/*
 * Turns the display on or off by broadcasting window messages through user32. Each call first
 * sends a volume-mute app command, then a monitor-power system command. On also moves the mouse
 * one pixel down and back to wake the display. Each method returns the new on-state, which
 * UserTimers stores.
 */
using ICU.DAL;
using System;
using System.Runtime.InteropServices;

namespace ICU.BOL
{
    public class Screens
    {
        private const int HWND_BROADCAST = 0xffff;
        private const int MOUSEEVENTF_MOVE = 0x0001;
        private const int APPCOMMAND_VOLUME_MUTE = 0x80000;
        private const int WM_APPCOMMAND = 0x319;
        private static int WM_SYSCOMMAND = 0x0112;
        private static uint SC_MONITORPOWER = 0xF170;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern void mouse_event(int dwFlags, int dx, int dy, int dwData, UIntPtr dwExtraInfo);

        public static bool Off()
        {
            // The mute app command toggles the mute state, so sending it from both Off and On
            // mutes and unmutes only while the two calls alternate.
            SendMessage((IntPtr)HWND_BROADCAST, WM_APPCOMMAND, (IntPtr)HWND_BROADCAST, (IntPtr)APPCOMMAND_VOLUME_MUTE);
            // An lParam of 2 with SC_MONITORPOWER powers the monitor off; On passes -1 to power it
            // on.
            SendMessage((IntPtr)HWND_BROADCAST, WM_SYSCOMMAND, (IntPtr)SC_MONITORPOWER, (IntPtr)2);
            return false;
        }

        public static bool On()
        {
            SendMessage((IntPtr)HWND_BROADCAST, WM_APPCOMMAND, (IntPtr)HWND_BROADCAST, (IntPtr)APPCOMMAND_VOLUME_MUTE);
            SendMessage((IntPtr)HWND_BROADCAST, WM_SYSCOMMAND, (IntPtr)SC_MONITORPOWER, (IntPtr)(-1));
            mouse_event(MOUSEEVENTF_MOVE, 0, 1, 0, UIntPtr.Zero);
            // The second move reverses the first, so the pointer ends up where it started.
            System.Threading.Thread.Sleep(40);
            mouse_event(MOUSEEVENTF_MOVE, 0, -1, 0, UIntPtr.Zero);
            return true;
        }
    }
}
