using UnityEngine;

/// <summary>
/// Marks the scene's achievements; the achievement window finds it.
/// </summary>
public class AchievementController : MonoBehaviour
{
}
