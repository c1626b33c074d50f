/*
 * Static fields keep game status, scene name, kills and distance across scene loads.
 */
using UnityEngine;

public static class PersistentGameState
{
   public static Events.LevelFinished.Status s_gameStatus = Events.LevelFinished.Status.Won;
   public static string s_gameScene = string.Empty;
   public static int s_kills = 0;
   public static float s_distance = 0;
}
