using System;

namespace JaltaBex.Shared.Dto.Entity
{
    [Serializable]
    public class Slot
    {
        public int Number;

        /// <summary>
        /// Индекс текущей стадии слота.
        /// </summary>
        public int StageIndex;

        /// <summary>
        /// Выбранный вариант текущей стадии.
        /// </summary>
        public string Option;

        public ObjectPack Reward;

        public bool IsHungry;
    }
}
