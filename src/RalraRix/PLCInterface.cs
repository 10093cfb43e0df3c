/*
 * Plain holder of eight strings named after PLC signals, such as start, done, barcode and OK/NG;
 * the constructor sets nothing.
 */
namespace RalraRix
{
    
    public class PLCInterface
    {
        public string MODELID;
        public string START;
        public string DONE;
        public string BARCODE;
        public string READY;
        public string COMPLETE;
        public string OK;
        public string NG;

        public PLCInterface()
        {
        }
    }
    
}
