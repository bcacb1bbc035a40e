/*
 * Holds the flag's transforms and text labels, and converts a size in metres into a display value
 * and unit name.
 */
using System;
using DG.Tweening;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.StaticData;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TreeMainFlagController : MonoBehaviour
{
    public Transform flagPole;
    public Transform flagTop;

    public TextMeshProUGUI valueTF;
    public TextMeshProUGUI measureTF;

    private Wallet _walletManager;

    public float minStageY = -100;
    public float maxStageY = 100;

    private void Awake()
    {
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }



    /// <summary>
    /// The size is read as metres and converted to feet (1 ft = 0.3048 m). Below one inch it is
    /// shown in points of 0.353 mm, below a foot in inches, and otherwise in feet. For example,
    /// 0.01 m gives "28" points, 0.1 m gives "3.94" inches, 0.5 m gives "1.640" feet and 15 m gives
    /// "49.21" feet.
    /// </summary>
    private void SizeToString(float size, ref string valueStr, ref string measureStr)
    {
        double sizeFt = size / 0.3048;

        if (sizeFt < 0.083334) { // 1 inch
            valueStr = String.Format("{0:0}", size / 0.000353);
            measureStr = "points";
        } else if (sizeFt < 1) {
            valueStr = String.Format("{0:0.00}", sizeFt * 12);
            measureStr = "inches";
        } else if (sizeFt < 10) {
            valueStr = String.Format("{0:0.000}", sizeFt);
            measureStr = "feet";
        } else {
            valueStr = String.Format("{0:0.00}", sizeFt);
            measureStr = "feet";
        }
    }
}
