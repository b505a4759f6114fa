using UnityEngine;

public class Skill1 : MonoBehaviour
{
    /// <summary>
    /// Stay fires every physics step, so monsters already inside are removed too.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)                     // 트리거 박스 안에 들어와 있으면 트리거 on
    {
        if (collision.transform.tag == "monster") // 충돌했을 때 몬스터를 맞았을 때
        {
            Destroy(collision.gameObject); // 충돌체 제거
        }
    }
}
