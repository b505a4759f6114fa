/*
 * Gives static access to a Deal found lazily in the scene, and spawns damage numbers as copies of
 * dmgTxt placed under canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class Deal : MonoBehaviour
{
    public Canvas canvas;
    public GameObject dmgTxt;
    // singleton instance
    private static Deal _instance;
    public static Deal Instance
    {
        get
        {
            // _instance is null, then find
            if (_instance == null)
            {
                // Find the active DamageTextController in Scene 
                _instance = FindObjectOfType<Deal>();
                // there's no DamageTextController is active
                if (_instance == null)
                {
                    // Instance then returns null, so callers must have a Deal present in the
                    // scene.
                    Debug.LogError("There's no active DamageTextController Object");
                }
            }
            return _instance;
        }
    }
    public void CreateDamageText(Vector3 hitPoint, int hitDamage)
    {
        // Parenting to canvas.transform makes the copy a UI child; dmgTxt must carry a Text
        // component, or the text below cannot be set.
        GameObject obj = Instantiate(dmgTxt, hitPoint, Quaternion.identity, canvas.transform);
        Text txt = obj.GetComponent<Text>();
        txt.text = hitDamage.ToString();
    }
}
