/*
 * Extends the sprite button to also raise Anima2D SpriteMeshInstance renderers into the tutorial
 * sorting layer. RenderUp records each instance's original order and layer in a dictionary before
 * changing them. RenderDown restores those values and empties the dictionary. RenderUp and
 * RenderDown must therefore alternate.
 */
using System.Collections.Generic;
using Anima2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TutorialSpriteMeshInstanceButton : TutorialSpriteButton
{
	// Variables.
	[SerializeField]
	private SpriteMeshInstance[] _spriteMeshInstances;

	/// <summary>
	/// Original sorting per instance. RenderUp fills it and RenderDown clears it after restoring.
	/// </summary>
	readonly Dictionary<SpriteMeshInstance, RendererSortingData> _spriteMeshInstanceBackups = new Dictionary<SpriteMeshInstance, RendererSortingData>();

	// Methods.
	public override void RenderUp() {
		base.RenderUp();

		foreach (var spriteMeshInstance in _spriteMeshInstances) {
			var sortingData = new RendererSortingData(spriteMeshInstance.sortingOrder, spriteMeshInstance.sortingLayerName);
			// Add throws if the instance is already a key, so RenderUp must not run twice without
			// a RenderDown in between.
			_spriteMeshInstanceBackups.Add(spriteMeshInstance, sortingData);

			spriteMeshInstance.sortingLayerName = TutorialController.RendererSortingData.LayerName;
			// Adds the tutorial order to the original order, so the instances keep their relative
			// stacking. For example, orders 2 and 5 with a tutorial order of 100 become 102 and
			// 105.
			spriteMeshInstance.sortingOrder = TutorialController.RendererSortingData.Order + spriteMeshInstance.sortingOrder;
		}
	}

	public override void RenderDown() {
		base.RenderDown();

		foreach (var spriteMeshInstance in _spriteMeshInstances) {
			RendererSortingData sortingData;
			// Instances with no backup are left as they are.
			if (!_spriteMeshInstanceBackups.TryGetValue(spriteMeshInstance, out sortingData)) {
				continue;
			}

			spriteMeshInstance.sortingLayerName = sortingData.LayerName;
			spriteMeshInstance.sortingOrder = sortingData.Order;
		}

		// Emptied so the next RenderUp can Add the same instances again.
		_spriteMeshInstanceBackups.Clear();
	}
}
