/*
 * Holds a printer's communication setup (connection setting, address, gateway, netmask and baud
 * rate) and gives it value equality, so two instances with the same settings compare equal and
 * produce the same hash.
 */
using System.Net;

namespace Quavedex.SLIcAPI
{
    public class SLIcCommSettings
    {
        public PrinterCommSettingsEnum PrinterCommSetting { get; set; }

        public IPAddress PrinterIP { get; set; }

        public IPAddress PrinterGateway { get; set; }

        public IPAddress PrinterNetmask { get; set; }

        public PrinterBaudRateEnum PrinterBaudRate { get; set; }

        /// <summary>
        /// Called only from Equals(object) after its null and type checks, so other is never null
        /// here. The static object.Equals treats two null addresses as equal.
        /// </summary>
        protected bool Equals(SLIcCommSettings other)
        {
            return this.PrinterCommSetting.Equals(other.PrinterCommSetting)
                   && Equals(this.PrinterIP, other.PrinterIP)
                   && Equals(this.PrinterGateway, other.PrinterGateway)
                   && Equals(this.PrinterNetmask, other.PrinterNetmask)
                   && this.PrinterBaudRate.Equals(other.PrinterBaudRate);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires the exact same runtime type, so an instance of a derived class never equals
            // a base-class instance.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((SLIcCommSettings)obj);
        }

        /// <summary>
        /// Combines the same five values that Equals compares, multiplying by 397 and XORing;
        /// unchecked lets the products wrap instead of throwing. Every property is settable, so an
        /// instance must not change while it is used as a hash key.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = this.PrinterCommSetting.GetHashCode();
                hashCode = (hashCode * 397) ^ (this.PrinterIP != null ? this.PrinterIP.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.PrinterGateway != null ? this.PrinterGateway.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.PrinterNetmask != null ? this.PrinterNetmask.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ this.PrinterBaudRate.GetHashCode();
                return hashCode;
            }
        }
    }
}
