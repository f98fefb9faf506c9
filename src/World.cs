using System;
using UnityEngine;

/*
 * This has the world data or the level state
 */
[System.Serializable]
[CreateAssetMenu(fileName = "World", menuName = "World")]
public class World : ScriptableObject
{
    public Level[] Levels;
}
