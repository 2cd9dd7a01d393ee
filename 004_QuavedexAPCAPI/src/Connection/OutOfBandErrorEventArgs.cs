/*
 * Carries an error value reported outside the data stream; the serial connection passes the port's
 * SerialError type here.
 */
using System;

namespace Quavedex.APCAPI.Connection
{
    public class OutOfBandErrorEventArgs : EventArgs
    {
        public OutOfBandErrorEventArgs( object errorState)
        {
            ErrorState = errorState;
        }
        public object ErrorState
        {
            get; // as found in SerialPortErrors Enumeration
        }
    }
}
