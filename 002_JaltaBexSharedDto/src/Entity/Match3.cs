using System;
using System.Collections.Generic;

namespace JaltaBex.Shared.Dto.Entity
{
    /// <summary>
    /// Implements ILevel over the match-3 level number.
    /// </summary>
    [Serializable]
    public class Match3 : ILevel
    {
        /// <summary>
        /// Номер доступного уровня.
        /// </summary>
        public int Level;

        /// <summary>
        /// Количество попыток.
        /// </summary>
        public int Lives;

        /// <summary>
        /// Время восстановления следующего сердечка.
        /// Если сердечки не убывают, то возвращает значение DateTime.MinValue;
        /// </summary>
        public DateTime? TimeToNextLive;

        /// <summary>
        /// The time at which Lives and TimeToNextLive were calculated.
        /// </summary>
        public DateTime ActualTime;

        /// <summary>
        /// Производится ли запись статистики по игре 
        /// </summary>
        public bool InGame;
        
        /// <summary>
        /// Starts empty and is filled with the bonus packs the player owns.
        /// </summary>
        public List<AmountObject> BonusPacks;

        /// <summary>
        /// Statistics for the current or latest level attempt.
        /// </summary>
        public Match3Stats Stats;

        public Match3()
        {
            BonusPacks = new List<AmountObject>();
        }

        public int GetLevel()
        {
            return Level;
        }

        public void SetLevel(int level)
        {
            Level = level;
        }
    }


    /// <summary>
    /// Clone gives a shallow copy, which is enough because all fields are value types, strings or
    /// DateTime.
    /// </summary>
    [Serializable]
    public class Match3Stats : ICloneable
    {
        /// <summary>
        /// A level of -1 marks statistics that do not yet belong to any level.
        /// </summary>
        public Match3Stats()
        {
            Level = -1;
        }

        /// <summary>
        /// Номер уровня.
        /// </summary>
        public int Level;

        /// <summary>
        /// Номер по счету попытки выполнения данного уровня.
        /// </summary>
        public int Attempts;

        /// <summary>
        /// Время старта уровня.
        /// </summary>
        public DateTime StartTime;

        /// <summary>
        /// Время окончания уровня.
        /// </summary>
        public DateTime EndTime;

        /// <summary>
        /// Количество использованных бонусов Dynamit Bundle.
        /// </summary>
        public int DynamitBundleCount;

        /// <summary>
        /// Количество использованных бонусов Spider.
        /// </summary>
        public int SpiderCount;

        /// <summary>
        /// Количество использований комбинации "Bomb + Spider".
        /// </summary>
        public int BombAndSpiderCount;

        /// <summary>
        /// Количество использованных бонусов Shovel.
        /// </summary>
        public int ShovelCount;

        /// <summary>
        /// Количество блоков, на которые были потрачены ходы в данной попытке.
        /// </summary>
        public int MovesBuyCount;

        /// <summary>
        /// Идентификатор пользователя.
        /// </summary>
        public string UserId;

        /// <summary>
        /// A shallow copy shares UserId, but strings are immutable, so the copy cannot affect the
        /// original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
