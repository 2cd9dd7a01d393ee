/*
 * Whether readable text is printed below; Print_Text_Below takes the value 1.
 */
namespace Labelparser
{
    public enum Readable
    {
        No_Text_Below = 0,
        Print_Text_Below,
        Yes = Print_Text_Below
    }
}
