/*
 * Response data carrying one Action entity; BuildingUpgradeResponse inherits this shape.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class ActionResponse : ResponseData
    {
        public Entity.Action Action;
    }
}
