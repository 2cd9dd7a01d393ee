namespace Dalbebex.Galledex.WYSWYGControls.Definitions
{
    /// <summary>
    /// One shift of a shift code definition: the week day it applies to (0 every day, 1 Sunday to
    /// 7 Saturday), the text printed during it, and its start and end in minutes after midnight.
    /// </summary>
    public class ShiftElement
    {
        public ShiftElement(int weekDay, string shiftData, int shiftStart, int shiftEnd)
        {
            WeekDay = weekDay;
            ShiftData = shiftData;
            ShiftStart = shiftStart;
            ShiftEnd = shiftEnd;
        }

        public int WeekDay { get; }

        public string ShiftData { get; }

        public int ShiftStart { get; }

        public int ShiftEnd { get; }
    }
}
