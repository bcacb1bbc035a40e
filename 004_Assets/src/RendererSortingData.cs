/// <summary>
/// Immutable pair of a renderer sorting order and its sorting layer name.
/// </summary>
public class RendererSortingData
{
    public readonly int Order;
    public readonly string LayerName;

    public RendererSortingData(int order, string layerName)
    {
        Order = order;
        LayerName = layerName;
    }
}
