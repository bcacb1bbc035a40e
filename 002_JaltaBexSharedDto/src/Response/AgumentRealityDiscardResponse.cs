/*
 * Same fields as AgumentRealityResponse under its own type name, adding none.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class AgumentRealityDiscardResponse : AgumentRealityResponse
    {
    }
}
