// Stands in for the garden scene's content and the gardens' layout prefabs (Unity assets, not here):
// each garden layout (Resources "Garden/<garden id>") lists one slot view for each of its slots, and
// the garden screen's controller and its UI point at each other as the scene sets them. Other
// references are blank placeholders.
using JaltaBex.Client;
using UnityEngine;

namespace Start
{
    public class GardenLayout : MonoBehaviour
    {
        private void Awake()
        {
            foreach (var garden in GameManager.Instance.staticStorage.StaticData.Gardens)
            {
                var layout = Resources.Load<GardenSlots>("Garden/" + garden.Id);
                while (layout.Slots.Count < garden.CountSlots)
                    layout.Slots.Add(Instantiate(Resources.Load<GardenSlotController>("Garden/Slot"), layout.transform));
            }

            var screen = Instantiate(Resources.Load<GameObject>("Garden/Screen"), transform, false);
            screen.SetActive(false);
            var ui = screen.AddComponent<GardenUiController>();
            var controller = screen.AddComponent<GardenController>();
            CityLayout.Set(ui, "_gardenController", controller);
            CityLayout.Set(controller, "_uiController", ui);
            screen.SetActive(true);
        }
    }
}
