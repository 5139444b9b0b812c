using UnityEngine;

// Base of the page scripts.
public class Page : MonoBehaviour
{
}
