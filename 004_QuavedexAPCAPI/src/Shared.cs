using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Quavedex.APCAPI
{
  internal static class Shared
  {
    /// <summary>
    ///   Tries to split source byte array by occurrences of separator
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="separator">The separator.</param>
    /// <returns></returns>
    internal static IEnumerable<byte[]> Separate(this byte[] source, byte[] separator)
    {
      var arbb = new List<byte[]>();
      int start = 0;
      byte[] data;
      for (int i = 0; i < source.Length; i++)
      {
        if (Equals(source, separator, i))
        {
          data = new byte[i - start];
          Array.Copy(source, start, data, 0, data.Length);
          arbb.Add(data);

          start = i + separator.Length;
          i += separator.Length - 1;
        }
      }
      data = new byte[source.Length - start];
      Array.Copy(source, start, data, 0, data.Length);
      arbb.Add(data);
      return arbb.ToArray();
    }

    internal static void CheckFileNameLenght(string fileName)
    {
      string ext = fileName.IndexOf('.') >= 0 ? "." + fileName.Split('.').Last().ToLower(CultureInfo.InvariantCulture) : "";
      string fn = fileName.Substring(0, fileName.Length - ext.Length);
      fn = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(fn.ToLower(CultureInfo.InvariantCulture));
      if (fn.Length > APCAPI.LABEL_NAME_MAXLEN - 4)
        throw new APCException("Filename length error: '" + fileName + "' : " + fileName.Length + " (has to be " + APCAPI.LABEL_NAME_MAXLEN + ")");
    }

    internal static string ByteArrayToString(byte[] ba)
    {
      if (ba == null) return "";
      if (ba.Length == 0) return "";
      var hex = new StringBuilder(ba.Length * 2);
      foreach (byte b in ba)
        hex.AppendFormat("{0:x2} ", b);
      return hex.ToString();
    }


    /// <summary>
    ///   Determines whether source array equals to separator at specified index
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="separator">The separator.</param>
    /// <param name="index">The index.</param>
    /// <returns>
    ///   <c>true</c> if source equals to separator at specified index; otherwise, <c>false</c>.
    /// </returns>
    private static bool Equals(byte[] source, byte[] separator, int index)
    {
      return !separator.Where((t, i) => index + i >= source.Length || source[index + i] != t).Any();
    }
  }
}
