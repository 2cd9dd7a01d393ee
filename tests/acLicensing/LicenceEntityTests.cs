/*
 * Runs each licence entity's own extra validation under different licence types. A one-machine
 * licence must pass with the id generated on this machine and fail with a foreign or empty id. A
 * universal licence must pass with any id, and an unset type must fail.
 */
using System.Collections.Generic;
using ac.Licensing;
using QLicense;
using Xunit;

namespace Tests.acLicensing
{
    /// <summary>The licence payloads' own check (007), for every entity type.</summary>
    public class LicenceEntityTests
    {
        /// <summary>
        /// Check writes Type and UID into the shared entity instance before validating, so each
        /// call overwrites what earlier calls set.
        /// </summary>
        static LicenseStatus Check(LicenseEntity licence, LicenseTypes type, string uid, out string msg)
        {
            licence.Type = type;
            licence.UID = uid;
            return licence.DoExtraValidation(out msg);
        }

        [Fact]
        public void OneMachineLicenceOfAnotherMachineIsInvalid()
        {
            foreach (KeyValuePair<string, LicenseEntity> entry in EntityTypes.LicenseEntities)
            {
                string msg;
                // A fixed id that is not generated here must be refused with this exact message.
                Assert.Equal(LicenseStatus.Invalid, Check(entry.Value, LicenseTypes.OneMachine, "0123456789ABCDEF", out msg));
                Assert.Equal("The license is NOT for this copy!", msg);
                // An empty id must fail too; its message is not checked.
                Assert.Equal(LicenseStatus.Invalid, Check(entry.Value, LicenseTypes.OneMachine, "", out msg));
            }
        }

        [Fact]
        public void OneMachineLicenceOfThisMachineIsValid()
        {
            foreach (KeyValuePair<string, LicenseEntity> entry in EntityTypes.LicenseEntities)
            {
                string uid = LicenseHandler.GenerateUID(entry.Value.AppName), msg;
                // The id generated from the entity's app name is the one a valid one-machine
                // licence carries.
                Assert.Equal(LicenseStatus.Valid, Check(entry.Value, LicenseTypes.OneMachine, uid, out msg));
                // Only the designer's licence carries the seat request after the id.
                Assert.Equal(entry.Key == "aDesign" ? LicenseStatus.Valid : LicenseStatus.Invalid,
                    Check(entry.Value, LicenseTypes.OneMachine, uid + "-3", out msg));
            }
        }

        [Fact]
        public void UniversalIsValidAndNotSetIsInvalid()
        {
            foreach (LicenseEntity licence in EntityTypes.LicenseEntities.Values)
            {
                string msg;
                Assert.Equal(LicenseStatus.Valid, Check(licence, LicenseTypes.Universal, "0123456789ABCDEF", out msg));
                // Even this machine's own id fails when the type is unset, so the type itself is
                // checked and not only the id.
                Assert.Equal(LicenseStatus.Invalid, Check(licence, LicenseTypes.NotSet, LicenseHandler.GenerateUID(licence.AppName), out msg));
                Assert.Equal("Invalid license", msg);
            }
        }
    }
}
