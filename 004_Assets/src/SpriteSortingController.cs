/*
 * Applies a sorting layer and order to one sprite renderer; subclasses override Init to sort more
 * renderers.
 */
using UnityEngine;

public class SpriteSortingController : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _spriteRenderer;


    public virtual void Init(RendererSortingData rendererSortingData)
    {
        // With no renderer assigned, Init changes nothing here.
        if (_spriteRenderer == null)
        {
            return;
        }

        _spriteRenderer.sortingLayerName = rendererSortingData.LayerName;
        _spriteRenderer.sortingOrder = rendererSortingData.Order;
    }
}
