/*
 * Drives a goblin enemy through a Rigidbody2D and Animator bool flags. Each physics step it
 * updates facing and the run animation, caps horizontal speed, and every move_cool steps either
 * wanders or walks toward a player within 10 units. Within 3 units it starts an attack coroutine,
 * and at zero HP a death coroutine. Trigger contacts with Damage and Skill objects cost HP and
 * show floating text. The flags hit, attack and death act as locks that stop each coroutine from
 * starting twice.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class Goblin : MonoBehaviour
{
    Rigidbody2D rigid;
    PlayerMove GetPlayer;
    public float speed = 2.0f;
    public float move_cool = 30.0f;

    public float monsterHP = 100.0f;
    public float monsterEXP = 2.0f;


    public GameObject attack_range;
    public GameObject deal_text;

    int time = 0;

    void Awake()
    {
        rigid = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        // A dying goblin neither moves nor attacks, and its death starts only once.
        if (GetComponent<Animator>().GetBool("death")) return;
        // Turns off physical contact between this box collider and the player's capsule, so the
        // two do not push each other.
        Physics2D.IgnoreCollision(GetComponent<BoxCollider2D>(), GameObject.FindGameObjectWithTag("Player").GetComponent<CapsuleCollider2D>());
        // Facing sets localScale.x to exactly 1 or -1, and run changes only outside the ±0.5 dead
        // zone.
        if (rigid.velocity.x > 0.5f)
        {
            transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
            GetComponent<Animator>().SetBool("run", true);
        }
        if (rigid.velocity.x < -0.5f)
        {
            transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
            GetComponent<Animator>().SetBool("run", true);
        }
        if (rigid.velocity.x >= -0.5f && rigid.velocity.x <= 0.5f)
        {
            GetComponent<Animator>().SetBool("run", false);
        }
        // Caps horizontal speed and keeps vertical velocity: with speed 2, an x velocity of 3.5
        // becomes 2 and -5 becomes -2.
        if (rigid.velocity.x > speed)
        {
            rigid.velocity = new Vector2(speed, rigid.velocity.y);
        }

        else if (rigid.velocity.x < speed * (-1))
        {
            rigid.velocity = new Vector2(speed * (-1), rigid.velocity.y);
        }

        //Move
        time++;

        float distance = Vector2.Distance(transform.position, GameObject.FindGameObjectWithTag("Player").transform.position);

        // time counts fixed steps, so move_cool 30 means a new decision every 30 steps; it must be
        // a whole number, because time only matches it exactly.
        if (time == move_cool)
        {
            time = 0;

            // Integer Range excludes its maximum, so randMove is -1, 0 or 1, which beyond 10 units
            // means walk left, stand still or walk right.
            int randMove = Random.Range(-1, 2);
            if (distance > 10.0f)
            {
                if (randMove != 0)
                {
                    rigid.velocity = new Vector2(0, 0);
                    rigid.velocity = new Vector2((randMove) * speed, 0);
                }
                else
                {
                    rigid.velocity = new Vector2(0, 0);
                }

            }
            // Within 10 units and not mid-attack, the sign of the x difference sends it toward the
            // player at full speed.
            if (distance <= 10.0f && !GetComponent<Animator>().GetBool("attack"))
            {
                if (randMove == 0)
                {
                    rigid.velocity = new Vector2(0, 0);
                }
                if ((GameObject.FindGameObjectWithTag("Player").transform.position.x - transform.position.x) < 0)
                {
                    rigid.velocity = new Vector2(0, 0);
                    rigid.velocity = new Vector2((-1) * speed, 0);
                }
                else
                {
                    rigid.velocity = new Vector2(0, 0);
                    rigid.velocity = new Vector2((1) * speed, 0);
                }
            }
        }
        if (distance <= 3.0f)
        {
            // Started every step in range, but AttackAnim sets attack before its first wait and
            // does nothing while attack is set, so only one attack runs at a time.
            StartCoroutine(AttackAnim());
        }

        if (monsterHP <= 0.0f)
        {
            StartCoroutine(DeathAnim());
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {

        // For 0.2 s after a hit, hit stays true and further contacts deal nothing; HitAnim sets it
        // at once, so the Skill check below is also blocked in the same call.
        if (collision.transform.tag == "Damage" && !GetComponent<Animator>().GetBool("hit"))
        {
            GetPlayer = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMove>();
            StartCoroutine(HitAnim());
            // Damage is 10 plus 10 per attack point: attack 2 deals 30, taking 100 HP to 70.
            monsterHP -= (10 + 10 * GetPlayer.attack);
            Destroy(collision.gameObject);
            GameObject go = Instantiate(deal_text, transform.position, transform.rotation);

            go.GetComponent<TextMeshPro>().text = (10 + 10 * GetPlayer.attack).ToString();
            Destroy(go, 1);
        }

        // Skill objects are not destroyed, so one that keeps overlapping hits again each time the
        // hit window closes.
        if (collision.transform.tag == "Skill" && !GetComponent<Animator>().GetBool("hit"))
        {
            StartCoroutine(HitAnim());
            GetPlayer = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMove>();
            monsterHP -= (10 + 10 * GetPlayer.magic);
            GameObject go = Instantiate(deal_text, transform.position, transform.rotation);

            go.GetComponent<TextMeshPro>().text = (10 + 10 * GetPlayer.magic).ToString();
            Destroy(go, 1);
        }
    }

    IEnumerator HitAnim()
    {

        GetComponent<Animator>().SetBool("hit", true);
        rigid.velocity = new Vector2(0 * (rigid.velocity.normalized.x), rigid.velocity.y);
        yield return new WaitForSeconds(0.2f);
        GetComponent<Animator>().SetBool("hit", false);

        StopCoroutine(HitAnim());
    }

    IEnumerator DeathAnim()
    {
        GetComponent<Animator>().SetBool("death", true);
        rigid.velocity = new Vector2(0, rigid.velocity.y);
        yield return new WaitForSeconds(1.0f);
        // Destroy takes effect at the end of the frame, so the experience grant below still runs,
        // using the GetPlayer set by the hit that lowered HP.
        Destroy(this.gameObject);
        GetPlayer.exp += monsterEXP;
        StopCoroutine(DeathAnim());
    }

    IEnumerator AttackAnim()
    {
        if (!(GetComponent<Animator>().GetBool("attack")))
        {
            // Mathf.Sign gives 1 or -1, with 1 when x is level, turning the goblin toward the
            // player before the wind-up.
            transform.localScale = new Vector3(Mathf.Sign(GameObject.FindGameObjectWithTag("Player").transform.position.x - transform.position.x) * 1, transform.localScale.y, transform.localScale.z);
            GetComponent<Animator>().SetBool("attack", true);
            rigid.velocity = new Vector2(0 * (rigid.velocity.normalized.x), rigid.velocity.y);
            yield return new WaitForSeconds(0.5f);

            // After the 0.5 s wind-up, the hitbox appears only if the animator is in the
            // Goblin_attack state; otherwise the attack is cancelled.
            int hashcode = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).fullPathHash;
          
            if (hashcode == Animator.StringToHash("Base Layer.Goblin_attack"))
            {
               
                GameObject go =  Instantiate(attack_range, transform.position, transform.rotation);
                // Parented so it moves with the goblin, and removed after 0.05 s, so it can hit
                // only briefly.
                go.transform.parent = transform;
  
                go.transform.localScale = new Vector3( (go.transform.localScale.x) * Mathf.Sign(GameObject.FindGameObjectWithTag("Player").transform.position.x - transform.position.x) * 1, go.transform.localScale.y, go.transform.localScale.z);

                Destroy(go, 0.05f);
                GetComponent<Animator>().SetBool("attack", false);
          
                StopCoroutine(AttackAnim());
            }
            else
            {
                GetComponent<Animator>().SetBool("attack", false);
                StopCoroutine(AttackAnim());
            }
               
          
        }
    }
}
