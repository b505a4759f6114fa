using UnityEngine;
using UnityEngine.UI;

public class Player_HP : MonoBehaviour
{
    public Image hpbar;
    public float player_hp;                                 // player's HP, lowered by monster hit zones
    float player_max_hp;                                    // player's health, as the stat panel shows

    void Update()
    {
        var p = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMove>();
        player_max_hp = p.health;

        PlayerHPbar();
    }

    public void PlayerHPbar()
    {
        hpbar.fillAmount = player_hp / player_max_hp;
    }
}
