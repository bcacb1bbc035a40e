/*
 * Serializable booster record holding its own Id and an ObjectId.
 */
using System;

namespace JaltaBex.Shared.Dto.Entity
{
    [Serializable]
    public class Booster
    {
        public string Id;

        public string ObjectId;
    }
}
