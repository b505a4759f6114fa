/*
 * Acts as a damage dummy: each physics step a Damage or Skill object overlaps it, it shows a
 * floating number for one second and loses no health.
 */
using UnityEngine;
using TMPro;

public class Doll : MonoBehaviour
{
    PlayerMove GetPlayer;
    public GameObject deal_text;
    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.transform.tag == "Damage")
        {
            GetPlayer = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMove>();
            Destroy(collision.gameObject);
            GameObject go = Instantiate(deal_text, transform.position, transform.rotation);
            // Damage numbers are 10 plus 10 per attack point, so attack 3 shows 40.
            go.GetComponent<TextMeshPro>().text = (10 + 10 * GetPlayer.attack).ToString();
            Destroy(go, 1);
        }
        // Skill objects are not destroyed here, so a new number appears every step while one
        // overlaps.
        if (collision.transform.tag == "Skill")
        {
            GetPlayer = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMove>();
            GameObject go = Instantiate(deal_text, transform.position, transform.rotation);
            go.GetComponent<TextMeshPro>().text = (10 + 10 * GetPlayer.magic).ToString();
            Destroy(go, 1);
        }
    }

}
