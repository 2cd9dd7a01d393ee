/*
 * Keeps one shared AiManager whose AiList holds the identifiers read last. GetInstance creates it
 * on the first call, and ReadFile replaces AiList with AiReader's result, which is null when the
 * file name is empty or the file is missing.
 */
using PrinterDriverDLL.DataSources.Sources.Helpers;

namespace PrinterDriverDLL.Components
{
    class AiManager
    {
        private static AiManager _myInstance;

        private AiManager()
        {
            AiList = null;
        }

        public AiReader.ApplicationIdentifier[] AiList { get; set; }

        public static AiManager GetInstance()
        {
            if (_myInstance == null)
                _myInstance = new AiManager();

            return _myInstance;
        }

        public void ReadFile(string fileName)
        {
            var reader = new AiReader(fileName);
            AiList = reader.ReadFile();
        }
    }
}
