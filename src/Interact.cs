/*
 * Shows lines from speech while the player stands in the trigger: entering shows the first line,
 * holding Up advances through them, and leaving hides the text. speech needs at least one entry.
 */
using TMPro;
using UnityEngine;


public class Interact : MonoBehaviour
{
    public GameObject Inform_Text;
    public string[] speech;
    public int speech_num = 0;

    public int time = 0;

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag == "Player")
        {
            speech_num = 0;
            Inform_Text.SetActive(true);
            Inform_Text.GetComponent<TextMeshPro>().text = speech[0];
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        // time counts frames in Update, so holding Up advances at most one line per 30 frames;
        // each advance resets the counter.
        if( (col.gameObject.tag == "Player") && Input.GetKey(KeyCode.UpArrow) && time >= 30 )
        {
            time = 0;

            // Stops at the last line: with three lines, speech_num stays at 2.
            if (speech_num < speech.Length - 1)
            {
                speech_num++;
            }

            Inform_Text.GetComponent<TextMeshPro>().text = speech[speech_num];
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            Inform_Text.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        time++;
    }
}
