/*
 * Marks an object the cat walks to once within MinTreatDistance of it.
 */
using UnityEngine;

public class Treat : MonoBehaviour
{
    public float MinTreatDistance = 3f;
}
