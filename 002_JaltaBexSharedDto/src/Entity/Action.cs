using System;

namespace JaltaBex.Shared.Dto.Entity
{
    /// <summary>
    /// Описывает любое достуное действие игрока.
    /// </summary>
    [Serializable]
    public class Action
    {
        /// <summary>
        /// Уникальный Id.
        /// </summary>
        public string Guid;

        /// <summary>
        /// Время начала действия.
        /// </summary>
        public DateTime StartTime;

        /// <summary>
        /// Продолжительность дейтсвия.
        /// </summary>
        public float Duration;

        /// <summary>
        /// Тип дейтсвия <see cref="ActionType"/>.
        /// </summary>
        public ActionType Type;

        /// <summary>
        /// Id объекта на котором выполняется действие.
        /// </summary>
        public string ObjectId;

        /// <summary>
        /// Создает объект с данными порции действия.
        /// </summary>
        /// <param name="guid">Id</param>
        /// <param name="type">Тип действия</param>
        /// <param name="startTime">Время начала действия</param>
        /// <param name="duration">Продолжительность</param>
        /// <param name="objectId">Id объекта на котором выполняется действие</param>
        /// <returns>Объект действия</returns>
        public static Action Create(string guid, ActionType type, DateTime startTime, float duration, string objectId)
        {
            // Copies the arguments as given, with no validation.
            return new Action
            {
                Guid = guid,
                Type = type,
                ObjectId = objectId,
                Duration = duration,
                StartTime = startTime,
            };
        }

        /// <summary>
        /// The hash depends only on Guid, so a null Guid throws, and changing Guid while the object
        /// sits in a hash set or dictionary loses it there.
        /// </summary>
        public override int GetHashCode()
        {
            return Guid.GetHashCode();
        }
    }
}
