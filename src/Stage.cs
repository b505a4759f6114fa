/*
 * Places the tagged player at a start point when the scene wakes and works as a door. Entering its
 * trigger shows a pulsing hint text, and leaving hides it. Holding Up inside loads the named
 * scene, after marking the player's collider, the UI canvas and the chest counter with
 * DontDestroyOnLoad. Escape quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class Stage : MonoBehaviour
{
    public string stage_name;
    public GameObject Start_Point;
    public GameObject Inform_Text;
    
    /// <summary>
    /// The tagged player must already exist when Awake runs, for example kept from the previous
    /// scene.
    /// </summary>
    private void Awake()
    {
        var p = GameObject.FindGameObjectWithTag("Player");
        p.transform.position = Start_Point.transform.position;   // 스테이지 이동시 시작점으로 이동하는 코드
    }

    private void Update()
    {
        if (Input.GetKey("escape"))
        {
            Application.Quit();
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag == "Player")
        {
            Inform_Text.SetActive(true);
            StartCoroutine(FadeTextToFullAlpha(Inform_Text.GetComponent<TextMeshPro>()));
        }
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player" && Input.GetKey(KeyCode.UpArrow))
        {
            // LoadScene switches scenes after this frame, so the DontDestroyOnLoad calls below
            // still apply before the old scene unloads.
            SceneManager.LoadScene(stage_name);
            DontDestroyOnLoad(col);
            DontDestroyOnLoad(GameObject.FindGameObjectWithTag("UI Canvas"));
            DontDestroyOnLoad(GameObject.Find("Count_Chest"));
        }
    }
    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            Inform_Text.SetActive(false);
            // Ends the fade chain that entering started.
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Alpha starts from 0 and rises by deltaTime/2 per frame, so one fade lasts about two seconds.
    /// </summary>
    public IEnumerator FadeTextToFullAlpha(TextMeshPro Class_text)
    {
        Class_text.color = new Color(Class_text.color.r, Class_text.color.g, Class_text.color.b, 0);
        while (Class_text.color.a < 1.0f)
        {
            Class_text.color = new Color(Class_text.color.r, Class_text.color.g, Class_text.color.b, Class_text.color.a + (Time.deltaTime / 2));
            yield return null;
        }
        StartCoroutine(FadeTextToZero(Class_text));
    }

    /// <summary>
    /// Each fade starts the other when done, so the text keeps pulsing until the player leaves.
    /// </summary>
    public IEnumerator FadeTextToZero(TextMeshPro Class_text)
    {
        Class_text.color = new Color(Class_text.color.r, Class_text.color.g, Class_text.color.b, 1);
        while (Class_text.color.a > 0.0f)
        {
            Class_text.color = new Color(Class_text.color.r, Class_text.color.g, Class_text.color.b, Class_text.color.a - (Time.deltaTime / 2));
            yield return null;
        }
        StartCoroutine(FadeTextToFullAlpha(Class_text));
    }
}
