using UnityEngine;

/// <summary>
/// Keeps an object whole instead of merged into its sector's meshes.
/// </summary>
public class IgnoreMerging : MonoBehaviour
{
}
