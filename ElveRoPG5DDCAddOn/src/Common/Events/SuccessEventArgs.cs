/*
 * Event data that maps a raw unsigned result code to one of three outcomes: 0 is successful, 2 is
 * cancelled, and 1 or any other code is failed.
 */
using System;

namespace ElveRo.PG5.DDC_Add_On.Common.Events
{
    internal class SuccessEventArgs : EventArgs
    {
        internal enum ResultType
        {
            Successful = 0,
            Failed = 1,
            Cancelled = 2
        }

        internal ResultType Result { get; private set; }

        internal SuccessEventArgs(UInt32 res)
        {
            switch (res)
            {
                case 0:
                    Result = ResultType.Successful;
                    break;
                case 2:
                    Result = ResultType.Cancelled;
                    break;
                // Any unknown code, such as 7, falls through to Failed.
                case 1:
                default:
                    Result = ResultType.Failed;
                    break;
            }
        }
    }
}
