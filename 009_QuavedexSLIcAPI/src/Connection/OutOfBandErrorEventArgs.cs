/*
 * Event data for an out-of-band connection error, carrying an untyped error state.
 */
namespace Quavedex.SLIcAPI.Connection
{
    using System;

    public class OutOfBandErrorEventArgs : EventArgs
    {
        public OutOfBandErrorEventArgs(object errorState)
        {
            ErrorState = errorState;
        }

        public object ErrorState { get; }
    }
}
