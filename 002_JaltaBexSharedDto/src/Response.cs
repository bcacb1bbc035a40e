using System;

namespace JaltaBex.Shared.Dto
{
    /// <summary>
    /// Базовый ответ на API-команду.
    /// </summary>
    /// <typeparam name="TOperationState">Тип, отражающий состояние выполнения команды.</typeparam>
    /// <typeparam name="T">Тип, содержащий полезные данные ответа.</typeparam>
    public class Response<TOperationState, T> : ResponseBase
        where TOperationState : struct, IConvertible
        where T : ResponseData
    {
        /// <summary>
        /// Состояние операции.
        /// </summary>
        public TOperationState OperationState;

        /// <summary>
        /// Полезные данные.
        /// </summary>
        public T Data;

        /// <summary>
        /// Boxes the enum and unboxes it as int, which only works when the underlying type of
        /// TOperationState is int; any other underlying type throws InvalidCastException.
        /// </summary>
        public override int GetOperationState()
        {
            return (int) (object) OperationState;
        }

        /// <summary>
        /// Returns the typed payload as the common base so callers need not know T.
        /// </summary>
        public override ResponseData GetResponseData()
        {
            return Data;
        }

        /// <summary>
        /// Создает экземпляр ответа на основе состояния и полезных данных.
        /// </summary>
        /// <param name="operationState">Состояние операции.</param>
        /// <param name="data">Полезные данные.</param>
        /// <returns>Экземпляр ответа.</returns>
        public static Response<TOperationState, T> Create(TOperationState operationState, T data = null)
        {
            // Data may be left null for states that carry no payload.
            return new Response<TOperationState, T>
                   {
                       OperationState = operationState,
                       Data = data,
                   };
        }
    }
}
