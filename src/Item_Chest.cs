/*
 * Opens a chest once when the player stands in its trigger and holds Up, spawning a random entry
 * of Items one unit above, showing the open sprite and decrementing Count_Chest.can_open_chest.
 * Awake also stores Items in the static chest_items, so with several chests the last one to wake
 * sets it.
 */
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Tilemaps;
using TMPro;

public class Item_Chest : MonoBehaviour
{
    public GameObject Inform_Text;

    public GameObject[] Items;
    // The last loaded chest's Items, kept for Item after Count_Chest has removed the chest.
    public static GameObject[] chest_items;
    public Sprite OpenImage;

    /// <summary>
    /// Once true, the chest shows no prompt and cannot be opened again.
    /// </summary>
    bool opened;
    public int time;

    void Awake()
    {
        chest_items = Items;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player" && opened==false)
        {
            Inform_Text.SetActive(true);
            Inform_Text.GetComponent<TextMeshPro>().text = "↑키를 눌러 상자를 여세요.";
        }
    }
    void OnTriggerStay2D(Collider2D col)
    {
        
        if (col.gameObject.tag == "Player" && Input.GetKey(KeyCode.UpArrow) && time >= 30 && opened==false)
        {
            // The int overload excludes Length, so any index can be picked. A null entry leaves
            // the chest closed, and holding Up retries on the next physics step.
            int randnum = Random.Range(0, Items.Length);
            if (Items[randnum]!=null)
            {
                GameObject.Find("Count_Chest").GetComponent<Count_Chest>().can_open_chest -= 1;
                Instantiate(Items[randnum], new Vector2(this.transform.position.x,this.transform.position.y+1f), this.transform.rotation);
                this.GetComponent<SpriteRenderer>().sprite = OpenImage;
                time = 0;
                opened = true;
                Inform_Text.SetActive(false);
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
        time += 1;
    }
}
