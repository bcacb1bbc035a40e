using System.Net;

/// <summary>
/// HTTP status codes the client checks in responses.
/// </summary>
public static class NetStatusCode
{
    public const HttpStatusCode Ok = HttpStatusCode.OK;
}
