/*
 * Spawns monsters at this object's position and rotation on a frame counter, reading the tagged
 * player's level every frame. Below level 5 only the first prefab appears. From level 5 a roll
 * picks between the two prefabs.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject monster;
    public GameObject monster2;
    public int cool = 50;
    int time;

    void Start()
    {
        
    }

    void Update()
    {
        var p = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMove>();  // 플레이어 스크립트 호출

        // The timer counts frames rather than seconds.
        time += 1;
        if (p.level < 5 && time >= cool) // 레벨 5 미만, cool 프레임마다 등장
        {
            Instantiate(monster, this.transform.position, this.transform.rotation);
            time = 0; // 타이머 초기화 반복
        }

        if (p.level >= 5) // 레벨 5 이상
        {
            int ran = Random.Range(0, 10); // 0~9

            // Rolls 0–2 spawn the second prefab, and time resets to 0, so the next check fails.
            // Rolls 3–9 spawn the first.
            if(time >= cool && ran <= 2)  
            {
                Instantiate(monster2, this.transform.position, this.transform.rotation);
                time = 0; // 타이머 초기화 반복
            }
            if (time >= cool && ran >= 2)
            {
                Instantiate(monster, this.transform.position, this.transform.rotation);
                time = 0; // 타이머 초기화 반복
            }
        }
    }
}
