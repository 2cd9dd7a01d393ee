/*
 * Computes a reflected CRC-32 over byte-convertible sequences using a lookup table built once in
 * the constructor, and separately gets a 16-bit checksum, length and start address for firmware
 * bytes. For firmware, it writes an embedded executable and the bytes to temp files, runs the
 * executable on them, parses its output into public fields and deletes the temp files afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Quavedex.APCAPI.Properties;

namespace Quavedex.APCAPI {
  public class CRC {
    #region Constructor

    public CRC() {
      _mChecksumTable = Enumerable
        .Range(0, 256)
        .Select(
          i => {
            uint tableEntry = (uint)i;
            for (int j = 0; j < 8; ++j)
              tableEntry = (tableEntry & 1) != 0 ? S_GENERATOR ^ (tableEntry >> 1) : (tableEntry >> 1);
            return tableEntry;
          }
        ).ToArray();
    }

    #endregion

    #region Constant and Statics

    private const uint S_GENERATOR = 0xEDB88320;

    #endregion

    #region Properties

    private readonly uint[] _mChecksumTable;

    /// <summary>
    /// Set only by CalculateChecksum; a value missing from the tool's output leaves the previous
    /// value in place.
    /// </summary>
    public ushort Crc;
    public uint   Len;
    public uint   StartAddress;

    #endregion

    #region Methods

    public uint Get<T>(IEnumerable<T> byteStream) {
      try {
        // The register starts at all ones and each byte indexes the table by its low byte; the
        // final inversion turns an empty sequence into 0.
        return ~byteStream.Aggregate(
          0xFFFFFFFF,
          (checksumRegister, currentByte) => (_mChecksumTable[(checksumRegister & 0xFF) ^ Convert.ToByte(currentByte)] ^ (checksumRegister >> 8))
        );
      }
      catch (FormatException formatException) {
        // Convert.ToByte failures on elements are rewrapped with a shared message.
        throw new Exception("Could not read the stream out as bytes.", formatException);
      }
      catch (InvalidCastException invalidCastException) {
        throw new Exception("Could not read the stream out as bytes.", invalidCastException);
      }
      catch (OverflowException overflowException) {
        throw new Exception("Could not read the stream out as bytes.", overflowException);
      }
    }

    public bool CalculateChecksum(byte[] picFirmwareBytes) {
      try {
        string tempName = Path.GetTempFileName();
        // The .exe suffix makes a second file, so the bare temp name from GetTempFileName is also
        // deleted in the finally block.
        string exeFile = tempName + ".exe";
        string file = null;

        try {
          File.WriteAllBytes(exeFile, Resources.PIC_CRC);

          file = Path.GetTempFileName();
          File.WriteAllBytes(file, picFirmwareBytes);

          if (File.Exists(file)) {
            using (Process process = new Process {
                StartInfo = new ProcessStartInfo {
                    FileName               = exeFile,
                    Arguments              = file,
                    UseShellExecute        = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow         = true
                }
            }) {
              process.Start();
              while (!process.StandardOutput.EndOfStream) {
                string line = process.StandardOutput.ReadLine();

                // A malformed number throws here, which the outer catch logs and turns into an
                // APCException.
                if (line.StartsWith("START:"))
                  StartAddress = uint.Parse(line.Replace("START:", "").Trim());
                else if (line.StartsWith("LEN:"))
                  Len = uint.Parse(line.Replace("LEN:", "").Trim());
                else if (line.StartsWith("CRC:"))
                  Crc = ushort.Parse(line.Replace("CRC:", "").Trim());
              }
              process.Close();
            }
            Thread.Sleep(200);
          }
        }
        finally {
          if (File.Exists(exeFile)) File.Delete(exeFile);
          if (File.Exists(file)) File.Delete(file);
          if (File.Exists(tempName)) File.Delete(tempName);
        }

        // Success always returns true; any failure throws instead of returning false.
        return true;
      }
      catch (Exception ex) {
        Logger.Log(ex, "", this);
        throw new APCException("PIC Update failed - CRC generation failed");
      }
    }
    #endregion
  }
}
