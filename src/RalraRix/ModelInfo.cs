/*
 * Plain record of a model: numeric id, type, name and binary file name.
 */
namespace RalraRix
{
    public class ModelInfo
    {
        public int MODELID;
        public string Type;
        public string Name;
        public string BinaryFile;
    }
}
