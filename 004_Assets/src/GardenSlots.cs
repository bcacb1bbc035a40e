/*
 * Holds the slot views of one garden prefab, assigned in the inspector, and exposes them as a list
 * and by slot index.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class GardenSlots : MonoBehaviour
{
    [SerializeField] private List<GardenSlotController> _slots = new List<GardenSlotController>();

    public List<GardenSlotController> Slots => _slots;

    public GardenSlotController this[int slotIndex] => _slots[slotIndex];
}
