namespace JaltaBex.Shared.Dto
{
    /// <summary>
    /// Something bound to an API method name.
    /// </summary>
    public interface INameBind
    {
        string Name { get; }
    }
}
