/*
 * Action response under its own name, inheriting the Action field unchanged.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class BuildingUpgradeResponse : ActionResponse
    {
    }
}
