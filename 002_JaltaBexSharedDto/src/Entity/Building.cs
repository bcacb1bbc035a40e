using System;
using System.Collections.Generic;

namespace JaltaBex.Shared.Dto.Entity
{
    /// <summary>
    /// Объект постройки.
    /// </summary>
    [Serializable]
    public class Building
    {
        /// <summary>
        /// Уникальный id объекта.
        /// </summary>
        public string ObjectId;

        /// <summary>
        /// Доступен ли элемент для использования.
        /// </summary>
        public bool IsUnlocked;

        /// <summary>
        /// Сотрудники, которые работают на постройке.
        /// </summary>
        public List<Worker> Workers;
    }
}
