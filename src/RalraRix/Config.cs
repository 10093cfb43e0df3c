/*
 * Plain settings holder: PC name, serial ports, baud rate and two feature switches.
 */
namespace RalraRix
{
    
    public class Config
    {
        public string PCName;
        public string PSPort;
        public int PSBaudrate;
        public string RelayPort;
        public bool UseDB;
        public bool UsePLC;
    }
    
}
