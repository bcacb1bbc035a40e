/*
 * Attribute for fields or properties that carries a settable Type value.
 */
using System;

namespace JaltaBex.Shared.StaticData.Attributes
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class StaticObjectAttribute : Attribute
    {
        public Type Type { get; set; }
    }
}
