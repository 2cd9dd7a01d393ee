/*
 * One shift entry: the weekday it applies to, a shift code text of at most four characters, and
 * start and end given in minutes.
 */
namespace Labelparser.DefinitionElement
{
    public sealed class Weekday
    {
        private string shiftdata;
        public Weekdays Day { get; set; }
        public string ShiftData {
            get { return shiftdata; }
            set
            {
                // Longer text throws LabelException, which DefinitionShiftCode wraps with the full
                // property string; a null value throws here too.
                if (value.Length > 4)
                    throw new LabelException("The Length of the shift code string (shiftdata) dont allow more than 4 characters");

                shiftdata = value;
            }
        }
        public int ShiftStartInMinutes { get; set; }
        public int ShiftEndInMinutes { get; set; }

       
    }
}
