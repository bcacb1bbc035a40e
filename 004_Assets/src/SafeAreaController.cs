/*
 * Fits the assigned RectTransform to the screen's safe area once, on Awake.
 */
using UnityEngine;


    [RequireComponent(typeof(RectTransform))]
    public class SafeAreaController : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _rectTransform;

        private void Awake()
        {
            _rectTransform.ApplySafeArea(Screen.safeArea);
        }
    }
