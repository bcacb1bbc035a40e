/*
 * Request enums: the client's platform and the format static data is sent in.
 */
namespace JaltaBex.Shared.Dto.Request
{
    public enum Platform
    {
        android,
        ios,
        windows
    }

    /// <summary>
    /// Формат статических данных.
    /// </summary>
    public enum DataFormat
    {
        JSON,
        BINARY,
        Xml
    }
}
