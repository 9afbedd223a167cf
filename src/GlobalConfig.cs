    using UnityEngine;

[System.Serializable]
public class GlobalConfig : MonoBehaviour {

  // This file will contain every config option.
  public static bool sound = true;
  /// <summary>
  /// Used as the Resources path and name of the character prefab to spawn.
  /// </summary>
  public static string charSelected = "Cow";
  public static bool goDirectlyToLevelSelection;
  public static bool pause;
}
