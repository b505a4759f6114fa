/*
 * Destroys this object and any object tagged monster that it touches.
 */
using UnityEngine;

public class AttackScript : MonoBehaviour
{
    void OnTriggerStay2D(Collider2D collision) {
        if(collision.transform.tag == "monster") {
            Destroy(this.gameObject);
            Destroy(collision.gameObject);
        } 
    }
}
