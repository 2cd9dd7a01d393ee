// Stand-in for the QLicense library (not served): the licence payload base class, its status and
// type enums and the licence-info attribute, with the members that 007_acLicensing uses.
using System;

namespace QLicense
{
    public enum LicenseStatus
    {
        Unlicensed,
        Valid,
        Invalid
    }

    // The names are written into licence XML by XmlSerializer.
    public enum LicenseTypes
    {
        NotSet,
        OneMachine,
        Universal
    }

    /// <summary>
    /// Payload of a signed licence. The licence's own checks come from the subclass.
    /// </summary>
    public abstract class LicenseEntity
    {
        public string AppName { get; protected set; }

        /// <summary>Machine-bound id of the licensed machine (see LicenseHandler.GenerateUID).</summary>
        public string UID { get; set; }

        public LicenseTypes Type { get; set; }

        public abstract LicenseStatus DoExtraValidation(out string validationMsg);
    }

    /// <summary>Marks a licence field for a licence-info display.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ShowInLicenseInfoAttribute : Attribute
    {
        public enum FormatType
        {
            String
        }

        public ShowInLicenseInfoAttribute(bool showInLicenseInfo, string displayAs, FormatType dataFormatType)
        {
            ShowInLicenseInfo = showInLicenseInfo;
            DisplayAs = displayAs;
            DataFormatType = dataFormatType;
        }

        public bool ShowInLicenseInfo { get; }
        public string DisplayAs { get; }
        public FormatType DataFormatType { get; }
    }
}
