using UnityEngine;

/// <summary>
/// Marker component used only as the template for broken fruit.
/// </summary>
public class BrokenBallS : MonoBehaviour
{
}
