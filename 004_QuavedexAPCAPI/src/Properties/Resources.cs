/*
 * The project's resources (base name Quavedex.APCAPI.Properties.Resources). PIC_CRC is the Windows
 * program that CRC.CalculateChecksum runs to get the PIC firmware checksum; it is not available, so
 * no such resource is embedded and PIC_CRC throws MissingManifestResourceException, which
 * CalculateChecksum reports as a failed CRC generation (see README).
 */
using System.Resources;

namespace Quavedex.APCAPI.Properties
{
  internal class Resources
  {
    private static ResourceManager _resourceManager;

    internal static ResourceManager ResourceManager =>
      _resourceManager ?? (_resourceManager = new ResourceManager("Quavedex.APCAPI.Properties.Resources", typeof(Resources).Assembly));

    internal static byte[] PIC_CRC => (byte[])ResourceManager.GetObject("PIC_CRC");
  }
}
