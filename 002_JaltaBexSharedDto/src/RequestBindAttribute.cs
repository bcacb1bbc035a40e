/*
 * Class-only attribute whose Name property holds the API method name a request type binds to.
 */
using System;

namespace JaltaBex.Shared.Dto
{
    [AttributeUsage(AttributeTargets.Class)]
    public class RequestBindAttribute : Attribute, INameBind
    {
        public string Name { get; set; }
    }
}
