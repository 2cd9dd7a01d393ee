/*
 * Describes the license data for the MailPlugin application and checks it. Besides the usual
 * Version, Owner, Trial and TrialDays options, it carries a MailRecipitants count, and each
 * property maps to an XML element and a "License Options" display entry. The constructor sets
 * AppName, and DoExtraValidation passes that name to LicenseHandler.GenerateUID to match a
 * OneMachine license to this copy.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml;
using System.Xml.Serialization;
using QLicense;


namespace ac.Licensing
{
  public class MailPlugin : LicenseEntity
  {
	[DisplayName("Version")]
	[Category("License Options")]
	[XmlElement("Version")]
	[ShowInLicenseInfo(true, "Version", ShowInLicenseInfoAttribute.FormatType.String)]
	public String Version { get; set; }

	[DisplayName("Owner")]
	[Category("License Options")]
	[XmlElement("Owner")]
	[ShowInLicenseInfo(true, "Owner", ShowInLicenseInfoAttribute.FormatType.String)]
	public String Owner { get; set; }

	[DisplayName("Trial")]
	[Category("License Options")]
	[XmlElement("Trial")]
	[ShowInLicenseInfo(true, "Trial", ShowInLicenseInfoAttribute.FormatType.String)]
	public Boolean Trial { get; set; }
	  
	[DisplayName("TrialDays")]
	[Category("License Options")]
	[XmlElement("TrialDays")]
	[ShowInLicenseInfo(true, "TrialDays", ShowInLicenseInfoAttribute.FormatType.String)]
	public int TrialDays { get; set; } = 30;

	[DisplayName("MailRecipitants")]
	[Category("License Options")]
	[XmlElement("MailRecipitants")]
	[ShowInLicenseInfo(true, "MailRecipitants", ShowInLicenseInfoAttribute.FormatType.String)]
	public int MailRecipitants { get; set; } = 1;

	public MailPlugin() : base()
	{
		// The validation step passes this name to GenerateUID, so it must stay as it is for
		// existing OneMachine licenses to keep matching.
		this.AppName = "MailPlugin";
		}

	public override LicenseStatus DoExtraValidation(out string validationMsg)
	{
      validationMsg = String.Empty;
      LicenseStatus ret = LicenseStatus.Unlicensed;

      // OneMachine requires the stored UID to equal the generated one; Universal is always valid;
      // NotSet and any other value yield Invalid with a message.
      switch (Type)
      {
        case LicenseTypes.OneMachine:
          if (UID ==  LicenseHandler.GenerateUID(AppName))
            ret = LicenseStatus.Valid;
          else
          {
            validationMsg = "The license is NOT for this copy!";
            ret = LicenseStatus.Invalid;
            }
          break;
        case LicenseTypes.Universal:
          ret = LicenseStatus.Valid;
          break;
        case LicenseTypes.NotSet:
        default:
          validationMsg = "Invalid license";
          ret = LicenseStatus.Invalid;
          break;
        }

      return ret;
      }
      }
}
