/*
 * An editor-created asset that holds a list of reward creature prefabs.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class ArRewardPrefabs : ScriptableObject
{
    public List<ArRewardController> Rewards = new List<ArRewardController>();
}
