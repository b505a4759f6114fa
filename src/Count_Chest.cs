using UnityEngine;

public class Count_Chest : MonoBehaviour
{
    public int can_open_chest = 3;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        GameObject go = GameObject.Find("IronChest");

        // Checked every frame; exactly zero removes the chest, a negative count never does.
        if (can_open_chest == 0)
        {
            Destroy(go);
        }

    }
}
