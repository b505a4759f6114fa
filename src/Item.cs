/*
 * Lets the player equip a ground item by standing in its trigger and holding Up. The item's code
 * picks a slot, the slot's old item is respawned from Item_Chest.chest_items just above, this
 * object is destroyed, and the PlayerMove stats and stat-panel image are updated. The prompt text
 * is shown on entry and hidden on exit, and the time counter, raised each Update, allows equipping
 * only once it reaches 30 frames.
 */
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Tilemaps;
using TMPro;   

public class Item : MonoBehaviour
{
    public GameObject Inform_Text;
    public GameObject col;

    /// <summary>
    /// Picks the slot by range: 1–9 head, 10–19 chest, 20–29 weapon, 30–39 shoes; 0 and 40 or above
    /// match none, so nothing is equipped.
    /// </summary>
    public float Item_code;

    public Sprite ItemImage;
    public float imp_attack;
    public float imp_magic;
    public float imp_health;

    [SerializeField] GameObject head_image;
    [SerializeField] GameObject chest_image;
    [SerializeField] GameObject weapon_image;
    [SerializeField] GameObject shoes_image;

    /// <summary>
    /// Frame counter raised in Update and reset to 0 on equip; equipping needs at least 30, so it
    /// counts frames, not seconds.
    /// </summary>
    public int time;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            Inform_Text.SetActive(true);
            Inform_Text.GetComponent<TextMeshPro>().text = "↑키를 눌러 아이템을 착용하세요.";
        }
    }
    void OnTriggerStay2D(Collider2D col)
    {
        // These locals hide the serialized fields of the same names and are found by path on each
        // call. The Check_stat_empty/Check_Stat/Panel2 hierarchy must therefore exist, with Head,
        // Body, Weapon and Shoes each holding an Image child.
        GameObject head_image = GameObject.Find("Check_stat_empty").transform.Find("Check_Stat").gameObject.transform.Find("Panel2").gameObject.transform.Find("Head").gameObject.transform.Find("Image").gameObject;
        GameObject chest_image = GameObject.Find("Check_stat_empty").transform.Find("Check_Stat").gameObject.transform.Find("Panel2").gameObject.transform.Find("Body").gameObject.transform.Find("Image").gameObject;
        GameObject weapon_image = GameObject.Find("Check_stat_empty").transform.Find("Check_Stat").gameObject.transform.Find("Panel2").gameObject.transform.Find("Weapon").gameObject.transform.Find("Image").gameObject;
        GameObject shoes_image = GameObject.Find("Check_stat_empty").transform.Find("Check_Stat").gameObject.transform.Find("Panel2").gameObject.transform.Find("Shoes").gameObject.transform.Find("Image").gameObject;

        if (col.gameObject.tag=="Player" && Input.GetKey(KeyCode.UpArrow) && time >= 30)
        {
            PlayerMove playerMove = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMove>();
            // The four range checks are disjoint, so at most one branch runs per call.
            if (Item_code < 10 && Item_code > 0)
            {
                float before_item = playerMove.head_item_code;
                // The slot's current code is used as an index into chest_items, so it must be in
                // range, and that element must carry an Item component because its bonuses are
                // subtracted below.
                GameObject before_item_outside = Item_Chest.chest_items[(int)before_item];
                Instantiate(before_item_outside, new Vector2(this.transform.position.x, this.transform.position.y + 1f), this.transform.rotation);

                // Destroy takes effect at the end of the frame, so the rest of this branch still
                // runs.
                Destroy(this.gameObject);

                playerMove.head_item_code = Item_code;

                head_image.GetComponent<Image>().sprite = ItemImage;
                // Stats swap the old item's bonus for the new one: attack 10 with old imp_attack 3
                // and new 5 becomes 10 + 5 - 3 = 12.
                playerMove.attack = playerMove.attack + imp_attack - before_item_outside.GetComponent<Item>().imp_attack;
                playerMove.magic = playerMove.magic + imp_magic - before_item_outside.GetComponent<Item>().imp_magic;
                playerMove.health = playerMove.health + imp_health - before_item_outside.GetComponent<Item>().imp_health;

                time = 0;
            }
            if (Item_code < 20 && Item_code > 9)
            {
                float before_item = playerMove.chest_item_code;
                GameObject before_item_outside = Item_Chest.chest_items[(int)before_item];
                Instantiate(before_item_outside, new Vector2(this.transform.position.x, this.transform.position.y + 1f), this.transform.rotation);

                Destroy(this.gameObject);

                playerMove.chest_item_code = Item_code;

                chest_image.GetComponent<Image>().sprite = ItemImage;
                playerMove.attack = playerMove.attack + imp_attack - before_item_outside.GetComponent<Item>().imp_attack;
                playerMove.magic = playerMove.magic + imp_magic - before_item_outside.GetComponent<Item>().imp_magic;
                playerMove.health = playerMove.health + imp_health - before_item_outside.GetComponent<Item>().imp_health;

                time = 0;
            }
            if (Item_code < 30 && Item_code > 19)
            {
                float before_item = playerMove.weapon_item_code;
                GameObject before_item_outside = Item_Chest.chest_items[(int)before_item]; ;
                Instantiate(before_item_outside, new Vector2(this.transform.position.x, this.transform.position.y + 1f), this.transform.rotation);

                Destroy(this.gameObject);

                playerMove.weapon_item_code = Item_code;

                weapon_image.GetComponent<Image>().sprite = ItemImage;
                playerMove.attack = playerMove.attack + imp_attack - before_item_outside.GetComponent<Item>().imp_attack;
                playerMove.magic = playerMove.magic + imp_magic - before_item_outside.GetComponent<Item>().imp_magic;
                playerMove.health = playerMove.health + imp_health - before_item_outside.GetComponent<Item>().imp_health;

                time = 0;
            }
            if (Item_code<40 && Item_code>29)
            {
                float before_item = playerMove.shoes_item_code;
                GameObject before_item_outside = Item_Chest.chest_items[(int)before_item];
                Instantiate(before_item_outside, new Vector2(this.transform.position.x, this.transform.position.y + 1f), this.transform.rotation);

                Destroy(this.gameObject);

                playerMove.shoes_item_code = Item_code;

                shoes_image.GetComponent<Image>().sprite = ItemImage;
                playerMove.attack = playerMove.attack + imp_attack - before_item_outside.GetComponent<Item>().imp_attack;
                playerMove.magic = playerMove.magic + imp_magic - before_item_outside.GetComponent<Item>().imp_magic;
                playerMove.health = playerMove.health + imp_health - before_item_outside.GetComponent<Item>().imp_health;

                time = 0;
            }
        }

        
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            Inform_Text.SetActive(false);
        }
    }

    private void Update()
    {
        // Here col is the field, not a trigger parameter: its BoxCollider2D is set every frame to
        // ignore the player's CapsuleCollider2D, so those two colliders do not collide with each
        // other.
        Physics2D.IgnoreCollision(col.GetComponent<BoxCollider2D>(), GameObject.FindGameObjectWithTag("Player").GetComponent<CapsuleCollider2D>());
        time += 1;
    }
}
