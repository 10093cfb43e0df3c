// Stand-in for the 8-channel relay board's wrapper (RelayWrapper.Relay8CH), which is not
// available here. It has only the members the program calls and keeps the eight channels in
// memory. It switches no relay.
using System;
using System.Runtime.InteropServices;

namespace RelayWrapper
{
    public class Relay8CH
    {
        private readonly bool[] channels = new bool[8];
        private string port = null;

        /// <summary>
        /// port points at length ANSI characters naming the relay port.
        /// </summary>
        public bool OpenDevice(IntPtr port, int length)
        {
            if (port == IntPtr.Zero || length <= 0)
            {
                return false;
            }
            this.port = Marshal.PtrToStringAnsi(port, length);
            return true;
        }

        public void CloseDevice(int index)
        {
            RelayAllOff();
            port = null;
        }

        /// <summary>
        /// Channels are numbered 1 to 8.
        /// </summary>
        public bool RelayOn(int channel)
        {
            return Switch(channel, true);
        }

        public bool RelayOff(int channel)
        {
            return Switch(channel, false);
        }

        public void RelayAllOff()
        {
            for (int i = 0; i < channels.Length; i++)
            {
                channels[i] = false;
            }
        }

        private bool Switch(int channel, bool on)
        {
            if (port == null || channel < 1 || channel > channels.Length)
            {
                return false;
            }
            channels[channel - 1] = on;
            return true;
        }
    }
}
