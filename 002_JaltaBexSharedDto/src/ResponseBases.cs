/*
 * Abstract serializable type with only a private Status field of a private three-value enum.
 */
using System;

namespace JaltaBex.Shared.Dto
{
    [Serializable]
    public abstract class ResponseBases
    {
        private ResponseStatus Status;

        private enum ResponseStatus
        {
            Ok = 0,
            Unauthorized = 1,
            Error = 2,
        }
    }
}
