namespace Labelparser.DefinitionElement
{
    public sealed class Weekday
    {
        private string shiftdata;
        private Weekdays _day;
        private int _shiftStartInMinutes;
        private int _shiftEndInMinutes;

        public Weekdays Day
        {
            get { return _day; }
            set { _day = value; }
        }

        public string ShiftData
        {
            get { return shiftdata; }
            set
            {
                if (value.Length > 4)
                    throw new LabelException("The Length of the shift code string (shiftdata) dont allow more than 4 characters");
                shiftdata = value;
            }
        }

        /// <summary>
        /// the start of the shift in minutes
        /// EXAMPLE: 6 hours 30 minutes meens 390 shitftstartinminutes
        /// 
        /// time value to minutes = 6*60 +30 = 390
        /// </summary>
        public int ShiftStartInMinutes
        {
            get { return _shiftStartInMinutes; }
            set { _shiftStartInMinutes = value; }
        }

        /// <summary>
        /// the end of the shift in minutes
        /// EXAMPLE: 14 hours 30 minutes meens 870 shitftendinminutes
        /// 
        /// time value to minutes = 14*60 +30 = 870
        /// </summary>
        public int ShiftEndInMinutes
        {
            get { return _shiftEndInMinutes; }
            set { _shiftEndInMinutes = value; }
        }
    }
}
