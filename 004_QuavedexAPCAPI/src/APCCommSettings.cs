/*
 * Holds the settings for how to communicate with a printer: mode, IP address, gateway, netmask and
 * baud rate. Two instances are equal when all five values match, and GetHashCode mixes the same
 * five values so equal instances hash alike.
 */
using System;
using System.Net;

namespace Quavedex.APCAPI
{
  public class APCCommSettings
  {
    public PrinterCommSettingsEnum PrinterCommSetting { get; set; }
    public IPAddress PrinterIP { get; set; }
    public IPAddress PrinterGateway { get; set; }
    public IPAddress PrinterNetmask { get; set; }
    public PrinterBaudRateEnum PrinterBaudRate { get; set; }

    /// <summary>
    /// The caller must pass a non-null instance; Equals(object) only calls this after its null and
    /// type checks. The static Equals treats two null addresses as equal.
    /// </summary>
    protected bool Equals(APCCommSettings other)
    {
      return PrinterCommSetting.Equals(other.PrinterCommSetting)
             && Equals(PrinterIP, other.PrinterIP)
             && Equals(PrinterGateway, other.PrinterGateway)
             && Equals(PrinterNetmask, other.PrinterNetmask)
             && PrinterBaudRate.Equals(other.PrinterBaudRate);
    }


    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Requires the exact same runtime type, so a subclass instance never equals a base instance
      // in either direction.
      if (obj.GetType() != GetType()) return false;
      return Equals((APCCommSettings) obj);
    }

    public override int GetHashCode()
    {
      // The multiply-and-xor chain may overflow; unchecked lets it wrap instead of throwing in a
      // checked build.
      unchecked
      {
        int hashCode = PrinterCommSetting.GetHashCode();
        // A null address adds 0, which matches Equals treating two nulls as equal.
        hashCode = (hashCode*397) ^ (PrinterIP != null ? PrinterIP.GetHashCode() : 0);
        hashCode = (hashCode*397) ^ (PrinterGateway != null ? PrinterGateway.GetHashCode() : 0);
        hashCode = (hashCode*397) ^ (PrinterNetmask != null ? PrinterNetmask.GetHashCode() : 0);
        hashCode = (hashCode*397) ^ PrinterBaudRate.GetHashCode();
        return hashCode;
      }
    }
  }
}
