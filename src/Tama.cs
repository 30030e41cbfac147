/*
 * A boss bullet. It flies out at ShotSpeed along angle theta, stops once it is firstlength from
 * its start, then waits 0.4 s and for any stopped time to end. It then heads straight at the
 * player's position at that moment, at the same speed. Update keeps distance current for the
 * coroutine. It hurts the player only outside stopped time and invulnerability, and a Weapon hit
 * destroys it. It disappears after 8 s in any case.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tama:MonoBehaviour
{
    public int damage;
    public float ShotSpeed;
    [SerializeField]
    private float firstlength = 80;
    [SerializeField]
    private Timeisstoped timeStopper;
    private Player Player;
    private Vector2 Player_transpos;
    private Vector2 Nowpos;
    private Vector2 Secondpos;
    private Vector2 Startpos;
    private Vector2 ShotVector;
    private float distance;
    private float ShotVectorSize;
    public float theta;
    Rigidbody2D rb;
    PlayerHP player_HP;
    void Start()
    {
        timeStopper = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
        player_HP = GameObject.FindWithTag("Player").GetComponent<PlayerHP>();
        Nowpos = transform.position;
        Startpos = transform.position;
        rb = GetComponent<Rigidbody2D>();
        // theta is in degrees and has to be set before Start runs, as Boss3 does right after
        // Instantiate; for example, theta 90 sends the shot straight up.
        rb.velocity = new Vector2(Mathf.Cos(theta * Mathf.Deg2Rad), Mathf.Sin(theta*Mathf.Deg2Rad)) * ShotSpeed;
        StartCoroutine(shot());
        Destroy(gameObject,8);
    }

    void Update()
    {
        Nowpos = transform.position;
        distance = Vector2.Distance(Startpos, Nowpos);
    }

    private IEnumerator shot()
    {
        while (distance < firstlength)
        {
            yield return null;
        }

        rb.velocity = new Vector2(0, 0);

        yield return new WaitForSeconds(0.4f);

        while (timeStopper.stopped)
        {
            yield return null;
        }

        Secondpos = transform.position;
        Player_transpos = GameObject.Find("player_stand").GetComponent<Transform>().position;

        // Dividing by the distance leaves a unit direction, so the new speed equals ShotSpeed.
        rb.velocity = (Player_transpos - Secondpos)/Vector2.Distance(Secondpos, Player_transpos)*ShotSpeed;
    }

    void OnTriggerEnter2D(Collider2D hit)
    {
    if (hit.tag == "Player" && timeStopper.stopped == false && player_HP.isMuteki == false)
        {
            UnityEngine.Debug.Log("弾喰らった");
            hit.gameObject.GetComponent<PlayerHP>().Damage(damage);
            Destroy(gameObject);
        }
	else if (hit.tag == "Weapon")
	{
	    if (timeStopper.stopped == false)
	    {
		// A parry outside stopped time also adds Recharge to the player's stop time.
		timeStopper.StopTime += timeStopper.Recharge;
	    }
		Destroy(gameObject);
	}
    }

    /// <summary>
    /// Catches a player who was already overlapping when invulnerability or stopped time ended.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
    if (col.tag == "Player" && timeStopper.stopped == false && player_HP.isMuteki == false)
        {
            UnityEngine.Debug.Log("弾喰らった");
            col.gameObject.GetComponent<PlayerHP>().Damage(damage);
            Destroy(gameObject);
        }
    }
}
