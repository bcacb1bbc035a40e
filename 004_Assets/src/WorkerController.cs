/*
 * Holds inspector settings for a worker: its type, a point prefab, the transforms it refers to,
 * and interval and productivity values. Its only behavior is SetUnlock, which shows or hides the
 * worker by activating or deactivating its object.
 */
using UnityEngine;

public class WorkerController : MonoBehaviour
{
    public enum WorkerStaticType
    {
        /// <summary>
        /// Default is the zero value, so a field that was never set reads as Default.
        /// </summary>
        Default,
        Metio1,
        Metio2,
        Metio3,
        Army1,
        Army2,
        Army3,
        Fertilizer1,
        Fertilizer2,
        Fertilizer3,
        Water1,
        Water2,
        Water3,
    }
    public WorkerStaticType staticType;
    public Transform upgradeTab;
    public Transform pointsContainer;
    public Transform startPositionSource;
    public GameObject pointPrefab;
    
    private float _currentPointsTime;

    private float _minPointsInterval = 1f;
    private float _pointsInterval = 1f;
    private float _productivity = -1f;
    
    void Awake()
    {
    }

    void SetUnlock(bool value)
    {
        // Deactivating the object also hides its children and stops their updates.
        gameObject.SetActive(value);
    }
    
    private void UpdatePoints(float deltaTime)
    {

    }

    private void Clear()
    {

    }

    void OnDestroy()
    {
        Clear();
    }
}
