/*
 * Response data reporting a single integer Level beyond inherited Time and NodeName.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class BuildingLevelUpResponse : ResponseData
    {
        public int Level;
    }
}
