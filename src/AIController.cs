using UnityEngine;

/// <summary>
/// An AI person or car of the city.
/// </summary>
public class AIController : MonoBehaviour
{
}
