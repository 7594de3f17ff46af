/*
 * An empty component with no behavior; it can only act as a type marker.
 */
using UnityEngine;

public class T4MPartSC : MonoBehaviour
{
}
