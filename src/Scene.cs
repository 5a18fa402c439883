using UnityEngine;

/// <summary>
/// Marks a full-screen sprite object of the scene (fading mask, thank-you art, menu window,
/// alert). GameController reaches its renderer or image through GetComponent.
/// </summary>
public class Scene : MonoBehaviour
{
}
