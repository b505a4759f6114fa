/*
 * Sets ON to 1 while a collider stays inside, and to 0 when one leaves.
 */
using UnityEngine;

public class Detector : MonoBehaviour
{
    public float ON = 0;

    void OnTriggerStay2D(Collider2D col)
    {
        ON = 1;
    }

    void OnTriggerExit2D(Collider2D col)
    {
        ON = 0;
    }
}
