using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Stat_UI : MonoBehaviour
{
    public GameObject STpanel;
    public Text Class_Text, Attack_Text, Magic_Text, Health_Text;
    bool is_open = new bool();

    /// <summary>
    /// GetKeyDown holds only in the frame U goes down, so a held U toggles once; it is read in
    /// Update, as physics steps can miss or repeat that frame.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.U) && !is_open)
        {
            StartCoroutine(Open());
        }

        if(Input.GetKeyDown(KeyCode.U) && is_open)
        {
            StartCoroutine(Close());
        }
    }

    IEnumerator Open()
    {
        var p = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMove>();  // 플레이어 스크립트 호출
        // Texts are filled only on opening; later stat changes show on the next open.
        Class_Text.text = "클래스 : " + p.class_name;
        Attack_Text.text = "공격력 : " + p.attack;
        Magic_Text.text = "마력 : " + p.magic;
        Health_Text.text = "체력 : " + p.health;
        STpanel.SetActive(true);
        // is_open changes 0.1 s after the panel is shown or hidden.
        yield return new WaitForSeconds(0.1f);
        is_open = true;

        StopCoroutine(Open());
    }
    IEnumerator Close()
    {
        STpanel.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        is_open = false;

        StopCoroutine(Close());
    }
}
