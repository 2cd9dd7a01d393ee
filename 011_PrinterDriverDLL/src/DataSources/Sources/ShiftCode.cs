using System;

namespace PrinterDriverDLL.DataSources.Sources
{
    public class ShiftCode : DataSourceProxy
    {
        private StrucShift _shiftCodeInfo;

        public string Prompt { get; set; } = string.Empty;

        /// <summary>
        /// The getter allocates all four arrays on first read, so they are never null afterwards.
        /// Because it returns a struct copy, change a field by reading it, editing it and assigning
        /// the whole struct back.
        /// </summary>
        public StrucShift ShiftCodeInfo
        {
            get
            {
                // Start alone is tested; a struct assigned with Start set but other arrays null
                // keeps those arrays null.
                if (_shiftCodeInfo.Start == null)
                {
                    _shiftCodeInfo.Days = new int[96];
                    _shiftCodeInfo.Date = new string[96];
                    _shiftCodeInfo.Start = new UInt16[96];
                    _shiftCodeInfo.End = new UInt16[96];

                    for (int i = 0; i < 96; i++)
                    {
                        _shiftCodeInfo.Days[i] = 0;
                        _shiftCodeInfo.Date[i] = "";
                        _shiftCodeInfo.Start[i] = 0;
                        _shiftCodeInfo.End[i] = 0;
                    }
                }
                return _shiftCodeInfo;
            }
            set
            {
                _shiftCodeInfo = value;
            }
        }

        public override string ToString()
        {
            return "ShiftCode";
        }

        [Serializable]
        public struct StrucShift
        {
            public bool Weekly;
            public UInt16 Shift;
            public int[] Days;
            public string[] Date;
            public UInt16[] Start;
            public UInt16[] End;
        }
    }
}
