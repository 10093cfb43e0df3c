// Stand-in for the PLC maker's COM library (ActUtlTypeLib.ActUtlType), which is not available
// here. It has only the members the program calls and keeps device values in memory by name, so
// that what the program writes it reads back. It talks to no PLC.
using System.Collections.Generic;

namespace ActUtlTypeLib
{
    public class ActUtlType
    {
        private readonly Dictionary<string, int> devices = new Dictionary<string, int>();
        private bool isOpen = false;

        public int ActLogicalStationNumber { get; set; }

        /// <summary>
        /// Returns 0 when the connection is open.
        /// </summary>
        public int Open()
        {
            isOpen = true;
            return 0;
        }

        public int Close()
        {
            isOpen = false;
            return 0;
        }

        /// <summary>
        /// A device that was never set reads 0. Returns 1 while the connection is closed.
        /// </summary>
        public int GetDevice(string device, out int value)
        {
            value = 0;
            if (!isOpen)
            {
                return 1;
            }
            lock (devices)
            {
                devices.TryGetValue(device, out value);
            }
            return 0;
        }

        public int SetDevice(string device, int value)
        {
            if (!isOpen)
            {
                return 1;
            }
            lock (devices)
            {
                devices[device] = value;
            }
            return 0;
        }
    }
}
