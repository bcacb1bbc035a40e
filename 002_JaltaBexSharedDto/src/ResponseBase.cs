/*
 * Defines the abstract server response, which carries a Status code and two accessors, plus four
 * fixed subclasses for Ok-status, unauthorized, error and bad-request replies. Callers read an
 * integer operation state and the payload through the abstract methods without knowing the generic
 * response type. The three failure subclasses report operation state 0 and no payload, while the
 * status subclass returns its Data.
 */
using System;
using JaltaBex.Shared.Dto.Response;

namespace JaltaBex.Shared.Dto
{
    /// <summary>
    ///     Базовый ответ сервера.
    /// </summary>
    [Serializable]
    public abstract class ResponseBase
    {
        public ResponseStatus Status;

        public abstract int GetOperationState();

        public abstract ResponseData GetResponseData();

        /// <summary>
        /// Each field holds one instance created with the type, so every reader gets the same
        /// object, including any Data later assigned to StatusRequest.
        /// </summary>
        public static ResponseBase Unauthorized = new UnauthorizedResponse();
        public static ResponseBase Error = new ErrorResponse();
        public static ResponseBase BadRequest = new BadRequestResponse();
        public static ResponseBase StatusRequest = new StatusResponse();

        /// <summary>
        /// Ok is 0, so Status is Ok in any subclass that does not set it, such as
        /// Response&lt;TOperationState, T&gt;.
        /// </summary>
        public enum ResponseStatus
        {
            Ok = 0,
            Unauthorized = 1,
            Error = 2,
            BadRequest = 3,
        }
    }

    [Serializable]
    public class StatusResponse : ResponseBase
    {
        public StatusResponse()
        {
            Status = global::JaltaBex.Shared.Dto.ResponseBase.ResponseStatus.Ok;
        }

        /// <summary>
        /// Fully qualified because inside this namespace the simple name StatusResponse would
        /// resolve to this class, not to the payload type in the Response namespace.
        /// </summary>
        public global::JaltaBex.Shared.Dto.Response.StatusResponse Data;

        public override int GetOperationState()
        {
            return 0;
        }

        public override ResponseData GetResponseData()
        {
            return Data;
        }
    }

    [Serializable]
    public class UnauthorizedResponse : ResponseBase
    {
        public UnauthorizedResponse()
        {
            Status = global::JaltaBex.Shared.Dto.ResponseBase.ResponseStatus.Unauthorized;
        }

        /// <summary>
        /// Operation state is fixed at 0 for this reply; only Status tells it apart.
        /// </summary>
        public override int GetOperationState()
        {
            return 0;
        }

        public override ResponseData GetResponseData()
        {
            return null;
        }
    }

    [Serializable]
    public class ErrorResponse : ResponseBase
    {
        public ErrorResponse()
        {
            Status = global::JaltaBex.Shared.Dto.ResponseBase.ResponseStatus.Error;
        }

        public override int GetOperationState()
        {
            return 0;
        }

        public override ResponseData GetResponseData()
        {
            return null;
        }
    }

    [Serializable]
    public class BadRequestResponse : ResponseBase
    {
        public BadRequestResponse()
        {
            Status = global::JaltaBex.Shared.Dto.ResponseBase.ResponseStatus.BadRequest;
        }

        public override int GetOperationState()
        {
            return 0;
        }

        public override ResponseData GetResponseData()
        {
            return null;
        }
    }
}
