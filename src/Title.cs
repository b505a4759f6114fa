/*
 * Fades the title text in and out in an endless loop started from Start. It loads the Opening
 * scene as soon as any key or mouse button is held.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Title : MonoBehaviour
{
    public Text Class_text;

    void Start()
    {
        StartCoroutine(FadeTextToFullAlpha());
    }

    void Update()
    {
        if(Input.anyKey)
        {
            SceneManager.LoadScene("Opening");
        }
    }

    public IEnumerator FadeTextToFullAlpha()
    {
        Class_text.color = new Color(Class_text.color.r, Class_text.color.g, Class_text.color.b, 0);
        while (Class_text.color.a <= 1.0f)
        {
            Class_text.color = new Color(Class_text.color.r, Class_text.color.g, Class_text.color.b, Class_text.color.a + (Time.deltaTime / 2));
            yield return null;
        }
         // At deltaTime/2 per frame, each half of the cycle lasts roughly two seconds. The method
         // then restarts itself as a new coroutine.
         while (Class_text.color.a >= 0f)
         {
            Class_text.color = new Color(Class_text.color.r, Class_text.color.g, Class_text.color.b, Class_text.color.a - (Time.deltaTime / 2));
            yield return null;
        }
        StartCoroutine(FadeTextToFullAlpha());
    }
}
