/*
 * Declares the library's exception types: APCException, which can carry an inner exception, and
 * ValidationException. Also declares KeyPair, a plain holder pairing a string key with a
 * byte-array value.
 */
using System;

namespace Quavedex.APCAPI
{
  [Serializable]
  public class APCException : Exception
  {
    public APCException() { }
    public APCException(string message) : base(message) { }
    public APCException(string message, Exception inner) : base(message, inner) { }
  }

  [Serializable]
  public class ValidationException : Exception
  {
    public ValidationException() { }
    public ValidationException(string message) : base(message) { }
  }

  public class KeyPair
  {
    public string Key;
    public byte[] Value;
    
  }
}
