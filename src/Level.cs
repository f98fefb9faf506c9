/*
 * Asset describing one level: its board size, starting tile layout, allowed pieces, score
 * thresholds and goals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*
 * This has the important requirement level
 */
[System.Serializable]
[CreateAssetMenu(fileName = "Level", menuName = "Level")]
public class Level : ScriptableObject
{
    [Header("Board Dimensions")]
    public int width;
    public int height;

    [Header("Starting Tiles")]
    public TileInfo[] boardLayout;

    [Header("Sushis to show in this level")]
    public GameObject[] sushis;

    [Header("Score")]
    public int[] scoreGoals;

    /// <summary>
    /// Starts empty, so a new asset has no goals until some are added.
    /// </summary>
    public List<BlankGoal> levelGoals = new List<BlankGoal>();
}
