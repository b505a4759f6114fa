/*
 * Moves the object up one unit per frame; DestoryEvent destroys it.
 */
using UnityEngine;

public class Damage_Text : MonoBehaviour
{
    void Update()
    {
        transform.position += Vector3.up;
    }

    public void DestoryEvent()
    {
        Destroy(gameObject);
    }
}
