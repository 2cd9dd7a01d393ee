/*
 * Holds a prompt and a serializable shift table made of four parallel arrays: days, date text,
 * start and end. The getter creates the arrays with 96 entries the first time it finds them
 * missing, and stores them in the backing field.
 */
namespace PrinterDriverDLL.DataSources
{
    public class ShiftCode : DataSourceProxy
    {
        public string Prompt { get; set; } = string.Empty;

        private StrucShift _shiftCodeInfo;

        public StrucShift ShiftCodeInfo
        {
            get
            {
                // A null Start marks a default struct, and only Start is tested. The loop matters
                // mainly for Date, whose entries would otherwise be null strings; the int and
                // ushort arrays already start at 0.
                if (_shiftCodeInfo.Start == null)
                {
                    _shiftCodeInfo.Days = new int[96];
                    _shiftCodeInfo.Date = new string[96];
                    _shiftCodeInfo.Start = new ushort[96];
                    _shiftCodeInfo.End = new ushort[96];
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
            set { _shiftCodeInfo = value; }
        }
        
        public override string ToString()
        {
            return "ShiftCode";
        }

        [System.Serializable]
        public struct StrucShift
        {
            public bool Weekly;
            public ushort Shift;
            public int[] Days;
            public string[] Date;
            public ushort[] Start;
            public ushort[] End;
        }
    }
}
