/*
 * On touching a collider tagged Player, subtracts one from player_hp on the HP bar's Player_HP and
 * destroys this zone.
 */
using UnityEngine;

public class DamageZomeforMons : MonoBehaviour
{
    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.transform.tag == "Player")
        {
            Player_HP hp = GameObject.Find("HP bar").GetComponent<Player_HP>();
            Destroy(this.gameObject);
            hp.player_hp -= 1;
        }
    }
}
