using UnityEngine;
using UnityEngine.UI;

public class Player_EXP : MonoBehaviour
{
    public Image hpbar;
    float player_max_exp;                                   // 플레이어 최대 경험치
    float player_exp;                                       // 플레이어 경험치

    void Start()
    {
        
    }

    void Update()
    {
        var p = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMove>();  // 플레이어 스크립트 호출
        // Level 3 gives a maximum of 30, so 15 exp fills half the bar.
        player_max_exp = p.level * 10;                          // 플레이어 최대 경험치, 레벨 * 10
        player_exp = p.exp;                                     // 플레이어 경험치set

        PlayerEXPbar();
    }

    public void PlayerEXPbar()
    {
        // Image clamps fillAmount to 0..1, so exp above the maximum shows a full bar.
        hpbar.fillAmount = player_exp / player_max_exp;
    }
}
