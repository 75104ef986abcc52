/*
 * Marks an object the cat flees once within MinRepellantDistance of it.
 */
using UnityEngine;

public class Repellent : MonoBehaviour
{
    public float MinRepellantDistance = 2f;
}
