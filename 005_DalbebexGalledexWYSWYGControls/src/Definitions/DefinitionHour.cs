/*
 * Builds a .NET custom time format from the hour, minute, second and AM/PM tokens in the data
 * string, joining them with a separator taken from the properties. Each GetValue call formats the
 * current local time with that pattern, ignoring any extra properties.
 */
using System;
using System.Linq;

namespace Dalbebex.Galledex.WYSWYGControls.Definitions
{
    public class DefinitionHour : DefinitionBase
    {
        /// <summary>
        /// Index 1 of properties is never read, but at least three tokens are needed so the
        /// separator at index 2 exists.
        /// </summary>
        private enum HourElementProperties
        {
            HourNumber = 0,
            Separator = 2
        }

        public DefinitionHour(LabelViewer parent, string properties, string data, string content, byte[] contentArray)
        {
            Content = content;
            ContentArray = contentArray;
            Parent = parent;
            ElementCodeType = Enumerations.ElementCodeTypes.W;

            var propertyTokens = properties.Split(',');
            var number = int.Parse(propertyTokens[(int)HourElementProperties.HourNumber]);
            var separator = propertyTokens[(int)HourElementProperties.Separator];

            var format = new System.Text.StringBuilder();
            var formatTokens = data.Split(',');
            // Each recognised token appends its specifier followed by the separator, and
            // unrecognised tokens are skipped. For example, data "H:2,M:2" with separator ":"
            // builds "HH:mm:" before trimming.
            foreach (var token in formatTokens)
            {
                switch (token)
                {
                    case "H:1":
                        format.Append(string.Format("H{0}", separator));
                        break;

                    case "H:2":
                        format.Append(string.Format("HH{0}", separator));
                        break;

                    case "H:3":
                        format.Append(string.Format("h{0}", separator));
                        break;

                    case "H:4":
                        format.Append(string.Format("hh{0}", separator));
                        break;

                    case "M:1":
                        format.Append(string.Format("m{0}", separator));
                        break;

                    case "M:2":
                        format.Append(string.Format("mm{0}", separator));
                        break;

                    case "S:1":
                        format.Append(string.Format("s{0}", separator));
                        break;

                    case "S:2":
                        format.Append(string.Format("ss{0}", separator));
                        break;

                    case "T:1":
                        format.Append(string.Format("tt{0}", separator));
                        break;

                    // T:2 places a space before the AM/PM designator.
                    case "T:2":
                        format.Append(string.Format(" tt{0}", separator));
                        break;
                }
            }

            // When data has more than one token, one trailing character is removed, which strips
            // the whole separator only if it is a single character. With a single token nothing is
            // removed: "HH:mm:" becomes "HH:mm", but data "H:2" alone keeps "HH:".
            int endIndex;
            if (format.Length > 0)
                endIndex = formatTokens.Length > 1 ? format.Length - 1 : format.Length;
            else
                endIndex = 0;
            var hour = format.ToString(0, endIndex);

            Number = number;
            Format = hour;
        }

        public override string GetValue()
        {
            return GetValue(null);
        }

        public override string GetValue(string[] extraProperties)
        {
            var date = DateTime.Now;
            // Formatting uses the current thread culture rather than DefaultCulture, and an empty
            // Format gives the general date and time pattern.
            var hour = date.ToString(Format);
            return hour;
        }
    }
}
