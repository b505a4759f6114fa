using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    public string class_name;
    public int level = 1;
    public float exp;
    public float attack;
    public float magic;
    public float health;

    // Codes of the pieces worn, each also an index into IronChest's Items.
    public float head_item_code;
    public float chest_item_code;
    public float weapon_item_code;
    public float shoes_item_code;

    void Update()
    {
        // A level needs level * 10 exp, as the EXP bar shows; what is over is kept.
        if (exp >= level * 10)
        {
            exp -= level * 10;
            level++;
        }
    }
}
