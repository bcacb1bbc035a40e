/*
 * Extends sprite sorting to a set of mesh instances. It moves each mesh to the given layer and
 * offsets that mesh's own order.
 */
using Anima2D;
using UnityEngine;

public class SpriteMeshSortingController : SpriteSortingController
{
    [SerializeField] private SpriteMeshInstance[] _spriteMeshInstances;

    public override void Init(RendererSortingData rendererSortingData)
    {
        base.Init(rendererSortingData);
        foreach (var mesh in _spriteMeshInstances)
        {
            mesh.sortingLayerName = rendererSortingData.LayerName;
            // The given order is added to each mesh's current order, so order 10 on a mesh at 2
            // gives 12, and each further call adds again.
            mesh.sortingOrder = rendererSortingData.Order + mesh.sortingOrder;
        }
    }
}
