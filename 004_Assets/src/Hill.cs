/*
 * Builds and keeps in sync the visual slots of one hill from its business-logic hill. Each
 * business slot gets a Slot view whose prefab is loaded asynchronously from Hills/<hill id>, or
 * the EmptySlot prefab from Hills when no option is set; a slot's OnChange triggers Redraw, which
 * rebuilds only the views whose option no longer matches. The hill's OnAvailable event enables the
 * custom objects and recolors a locked hill once it opens, and the alley controller's
 * OnEnableStage plays the unique animations. A preview shows a temporary prefab for another option
 * in its own child container while hiding the real slot, and DestroyPreview restores it. Awake
 * must run before Initialize, which can be called again and first detaches every earlier
 * subscription.
 */
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Client;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Hill : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private List<SpriteColorController> _buildingFilterControllers;
    [SerializeField] private List<Animator> _uniqueAnimators;
    [SerializeField] private List<GameObject> _customObjects;

    private Transform _transform;
    private Transform _previewSlotContainer;

    private JaltaBex.Shared.Bl.Hill _blHill;
    private AlleyHillController _alleyHillController;

    private readonly List<Slot> _slots = new List<Slot>();

    private const string _hillsResourcePath = "Hills/";

    /// <summary>
    /// Only valid after Initialize; StaticId dereferences _blHill and throws before then.
    /// </summary>
    public JaltaBex.Shared.Bl.Hill BlHill => _blHill;
    public string StaticId => _blHill.Id;

    private void Awake()
    {
        _transform = transform;
    }

    public void Initialize(JaltaBex.Shared.Bl.Hill blHill, AlleyHillController alleyHillController)
    {
        if (_previewSlotContainer == null)
        {
            // Created once and reused across re-initializations; parented without keeping world
            // position, so it sits at the hill's local origin.
            _previewSlotContainer = new GameObject("PreviewSlotContainer").transform;
            _previewSlotContainer.transform.SetParent(_transform, false);
        }

        if (_blHill != null)
        {
            _blHill.OnAvailable -= OnBlHillAvailable;
        }

        if (_alleyHillController != null)
        {
            _alleyHillController.OnEnableStage.RemoveListener(PlayUniqueAnimation);
        }
        
        // Must run while _blHill still points at the previous hill, because it removes OnChange
        // handlers from that hill's slots.
        ClearSlots();
        _blHill = blHill;
        _alleyHillController = alleyHillController;

        InternalInitialize();
        RedrawColor();

        if (!_blHill.IsAvailable)
        {
            _blHill.OnAvailable += OnBlHillAvailable;
        }
        else
        {
            EnableCustomObjects();
        }

        // Added after removing any earlier listener above, so repeated Initialize calls leave a
        // single PlayUniqueAnimation listener.
        _alleyHillController.OnEnableStage.AddListener(PlayUniqueAnimation);
    }

    private void Create2DCollaider()
    {
        var hillCollider = gameObject.AddComponent<CircleCollider2D>();
        hillCollider.radius = 10;
        hillCollider.offset = new Vector2(0, -10);
    }

    public Transform GetSlotTransformByNumber(int number)
    {
        var slot = _slots.FirstOrDefault(s => s.Number == number);
        // Returns null while the slot's prefab is still loading or when no slot has that number.
        return slot == null ? null : slot.GetCloudTransform;
    }

    public virtual void Redraw()
    {
        DestroyPreview();

        foreach (var slot in _slots)
        {
            slot.gameObject.SetActive(true);
        }

        var slotsForDestroy = new List<Slot>();
        var slotsForCreate = new List<JaltaBex.Shared.Bl.Slot>();
        foreach (var blSlot in _blHill.Slots)
        {
            var existSlot = _slots.FirstOrDefault(s => s.Number == blSlot.Number);
            // Unity's object bool test is also false for a destroyed view; a missing view is
            // treated like a changed one and recreated.
            if (existSlot)
            {
                var existBlSlot = GetBlSlotByNumber(blSlot.Number);
                // Compares the business option with the option the view was built from; equal
                // means the view is current and is kept.
                if (existBlSlot.CurrentOption == existSlot.CurrentOption)
                {
                    continue;
                }

                existBlSlot.OnChange -= OnBlSlotChange;
                slotsForDestroy.Add(existSlot);
            }

            // CreateSlot subscribes again, so the handler is removed first to keep one
            // subscription per slot.
            blSlot.OnChange -= OnBlSlotChange;
            slotsForCreate.Add(blSlot);
        }

        foreach (var slot in slotsForDestroy)
        {
            _slots.Remove(slot);
            Destroy(slot.gameObject);
        }

        // Creation is asynchronous; the replaced views are already gone, so the slot is empty
        // until its prefab loads.
        CreateSlots(slotsForCreate);
    }

    public void PreviewSlotOption(int slotNumber, string option)
    {
        // Starts from a clean state so only one preview exists per hill.
        DestroyPreview();

        var blSlot = GetBlSlotByNumber(slotNumber);
        if (blSlot == null)
        {
            return;
        }

        var previewSlot = _slots.FirstOrDefault(s => s.Number == slotNumber);
        if (previewSlot != null)
        {
            previewSlot.gameObject.SetActive(false);
        }

        var prefabDirectoryPath = GetPrefabPath();
        AssetsLoader.LoadAsset(prefabDirectoryPath, option, slotPrefab =>
        {
            // The load can finish after other previews or redraws, so the callback clears again
            // and re-hides the current view for that number, which may be a newer object than the
            // one hidden above.
            DestroyPreview();

            var hiddenSlot = _slots.FirstOrDefault(s => s.Number == slotNumber);
            if (hiddenSlot != null)
            {
                hiddenSlot.gameObject.SetActive(false);
            }

            var slotGo = Instantiate(slotPrefab, _previewSlotContainer, false);
            var slot = slotGo.GetComponent<Slot>();

            // The preview view is not initialized with business data; it is only colorized.
            slot.ForceColorize();
        });
    }

    public void SetShaderColors(Color baseColor, Color tintColor)
    {
        foreach (var spriteColorController in _buildingFilterControllers)
        {
            spriteColorController.SetShaderColors(baseColor, tintColor);
        }

        foreach (var slot in _slots)
        {
            slot.SetShaderColors(baseColor, tintColor);
        }
    }

    public void DestroyPreview()
    {
        // Reactivates every real view, not just the one a preview replaced.
        foreach (var slot in _slots)
        {
            slot.gameObject.SetActive(true);
        }

        if (_previewSlotContainer == null)
        {
            return;
        }

        TransformExtensions.ClearChildren(_previewSlotContainer);
    }

    private void InternalInitialize()
    {
        ClearSlots();
        CreateSlots(_blHill.Slots, false);
    }

    private void RedrawColor()
    {
        // Locked hills keep their current coloring; the filter parameters are reset to 0 only once
        // the hill is available.
        if (_blHill == null || !_blHill.IsAvailable)
        {
            return;
        }

        foreach (var slot in _slots)
        {
            slot.RedrawColor();
        }

        foreach (var spriteColorController in _buildingFilterControllers)
        {
            spriteColorController.SetShaderParams(0f, 0f);
        }
    }

    private void ClearSlots()
    {
        if (_blHill != null)
        {
            foreach (var blSlot in _blHill.Slots)
            {
                blSlot.OnChange -= OnBlSlotChange;
            }
        }

        foreach (var slot in _slots)
        {
            Destroy(slot.gameObject);
        }

        _slots.Clear();
        DestroyPreview();
    }

    /// <summary>
    /// isNew is false for the initial build in InternalInitialize and true when Redraw recreates
    /// changed slots, and is handed to Slot.Initialize.
    /// </summary>
    private void CreateSlots(IEnumerable<JaltaBex.Shared.Bl.Slot> slots, bool isNew = true)
    {
        foreach (var blSlot in slots)
        {
            CreateSlot(blSlot.Number, isNew);
        }
    }

    private void CreateSlot(int slotNumber, bool isNew = true)
    {
        var blSlot = GetBlSlotByNumber(slotNumber);
        if (blSlot == null)
        {
            return;
        }

        blSlot.OnChange += OnBlSlotChange;

        var loadingOption = blSlot.CurrentOption;
        var slotOptionName = blSlot.CurrentOption;
        var prefabDirectoryPath = GetPrefabPath();
        if (string.IsNullOrEmpty(blSlot.CurrentOption))
        {
            slotOptionName = "EmptySlot";
            prefabDirectoryPath = "Hills";
        }

        AssetsLoader.LoadAsset(prefabDirectoryPath, slotOptionName, slotPrefab =>
        {
            // Drops a stale result when the option changed during loading, or a duplicate when a
            // view with this number was added meanwhile, for example by an overlapping Redraw.
            if (blSlot.CurrentOption != loadingOption || _slots.Any(s => s.Number == slotNumber))
            {
                return;
            }

            var slotGo = Instantiate(slotPrefab, _transform, false);
            var slot = slotGo.GetComponent<Slot>();
            slot.Initialize(blSlot, isNew);
            _slots.Add(slot);
        });
    }

    private string GetPrefabPath()
    {
        // The directory is the hill's static id under Hills/.
        return _hillsResourcePath + _blHill.Id;
    }

    private JaltaBex.Shared.Bl.Slot GetBlSlotByNumber(int slotNumber)
    {
        return _blHill.Slots.FirstOrDefault(s => s.Number == slotNumber);
    }

    private void PlayUniqueAnimation()
    {
        foreach (var animator in _uniqueAnimators)
        {
            // Each animator is switched straight to its state named Unique.
            animator.Play("Unique");
        }

        foreach (var slot in _slots)
        {
            slot.PlayUniqueAnimations();
        }
    }

    private void OnBlHillAvailable(object sender, System.EventArgs eventArgs)
    {
        EnableCustomObjects();
        RedrawColor();
    }

    private void EnableCustomObjects()
    {
        foreach (var obj in _customObjects)
        {
            obj.SetActive(true);
        }
    }

    private void OnBlSlotChange(object sender, System.EventArgs eventArgs)
    {
        Redraw();
    }

    private void HackShaderInBundles()
    {
        foreach (var controller in _buildingFilterControllers)
        {
            var spriteRenderer = controller.GetComponent<SpriteRenderer>();
            // Reading renderer.material gives that renderer its own material instance; its shader
            // is replaced by the one with the same name found at runtime.
            var material = spriteRenderer.material;
            if (material != null)
            {
                material.shader = Shader.Find(material.shader.name);
            }
        }
    }

    private void OnDestroy()
    {
        if (_alleyHillController != null)
        {
            _alleyHillController.OnEnableStage.RemoveListener(PlayUniqueAnimation);
        }

        if (_blHill == null)
        {
            return;
        }

        _blHill.OnAvailable -= OnBlHillAvailable;

        foreach (var blSlot in _blHill.Slots)
        {
            blSlot.OnChange -= OnBlSlotChange;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks on an available hill do nothing here; only a locked hill shows the tooltip.
        if (!_blHill.IsAvailable)
        {
            ToolTipSystem.Show("Hill toolTip", gameObject.transform);
        }
    }
}
