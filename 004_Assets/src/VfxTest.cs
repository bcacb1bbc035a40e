/*
 * Spawns one lightning line per item, grows each from Sun toward the item's position while
 * widening it, and scrolls the line material's texture offset.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class VfxTest : MonoBehaviour
{
    public List<Transform> Items;
    public Transform Sun;
    public GameObject LightningPrefab;

    private void Start()
    {
        foreach (var item in Items)
        {
            GameObject lightning = Instantiate(LightningPrefab);
            LineRenderer lightningRenderer = lightning.GetComponent<LineRenderer>();
            // The target position is captured once, while Sun.position is read on each frame.
            StartCoroutine(ChangeLength(lightningRenderer, item.position));
            ChangeOffset(lightningRenderer.material);
        }
    }

    private IEnumerator ChangeLength(LineRenderer lineRenderer, Vector3 position)
    {
        lineRenderer.positionCount = 2;
        
        float startTime = Time.time;
        // time shrinks by deltaTime each frame, so after elapsed e it is about 2 - e; the loop
        // runs while e < 2 - e, roughly one second.
        float time = 2f;
        
        while (Time.time - startTime < time)
        {
            time -= Time.deltaTime;
            // With time about 2 - e, the ratio is e / (2 - e), for example 0.5 / 1.5 ≈ 0.33 at
            // half a second, approaching 1 as the loop ends.
            float multiply = (Time.time - startTime) / time;
            Vector3 newPosition = Vector3.Lerp(Sun.position, position, multiply);
            float newWidth = Mathf.Clamp01(multiply);
            
            lineRenderer.startWidth = newWidth;
            lineRenderer.endWidth = newWidth;
            lineRenderer.SetPositions(new [] {Sun.position, newPosition});
            yield return null;
        }
    }

    private void ChangeOffset(Material material)
    {
        // Tweens the main texture offset to (-25, 0) over 40 s, which scrolls the lightning
        // texture.
        material.DOOffset(new Vector2(-25f, 0f), 40f);
    }
}
