using System;

namespace JaltaBex.Shared.Dto
{
    /// <summary>
    ///     Базовый класс для запросов к API.
    /// </summary>
    [Serializable]
    public class RequestBase
    {
        /// <summary>
        /// Derived from the runtime class name, so renaming a request class changes this value.
        /// </summary>
        public string Name
        {
            get { return GetType().Name; }
        }
    }
}
