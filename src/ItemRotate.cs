/*
 * Spins its object every frame at the given per-axis rates in degrees per second.
 */
using UnityEngine;

public class itemRotate : MonoBehaviour
{
    public float X_Rotation;
    public float Y_Rotation;
    public float Z_Rotation;

    void Update()
    {
        transform.Rotate(new Vector3(X_Rotation, Y_Rotation,Z_Rotation) * Time.deltaTime);
    }
}
