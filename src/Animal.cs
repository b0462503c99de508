using UnityEngine;

/// <summary>
/// This marks an animal object for the carousel.
/// </summary>
public class Animal : MonoBehaviour
{
}
