using System.Collections.Generic;
using UnityEngine;

public class Pills : MonoBehaviour {

    // whether pill is funcitonal
    float locktime;
    public static HashSet<Pills> allPills = new HashSet<Pills>();

    bool done;

    float energy;


    void OnEnable()
    {
        // Resets all state each time a pooled pill is reactivated.
        locktime = PowerScript.pilltimeout;

        energy = PowerScript.pillEnergy;


        done = false;
        GetComponent<Renderer>().material.color = new Color(1, 0, 0);
        transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);

        allPills.Add(this);
    }

    void OnDisable()
    {
        allPills.Remove(this);
    }

    void Update()
    {
        // Energy reaches zero only when another pill has absorbed this one, which then returns to
        // the pool.
        if(energy == 0)
        {
            Main.DisposeOfAPill(gameObject);
            Main.PlayAudioClip(Main.clips[5], transform.position);
        }

        if (done) return;

        // A pill can neither merge nor be collected until locktime runs out, and it turns cyan
        // when ready.
        if (locktime > 0)
            locktime -= Time.deltaTime;
        else
        {
            GetComponent<Renderer>().material.color = new Color(0, 1, 1);
            done = true;
        }
    }

    void OnCollisionEnter(Collision collision)
    {

        if (Player.gameOver) return;

        if (!done) return;

        Pills otherPill = collision.collider.gameObject.GetComponent<Pills>();

        // This pill takes a ready pill's energy. Scale follows the square root of energy, so doubling
        // the energy gives about 1.41 times the size.
        if(otherPill && otherPill.done && energy > 0)
        {
            energy += otherPill.energy;
            otherPill.energy = 0;
            transform.localScale = new Vector3(0.4f, 0.4f, 0.4f) * Mathf.Sqrt(energy / PowerScript.pillEnergy);
        }

        if (collision.collider.gameObject == Player.myPlayer)
        {
            // Example: one base pill at size 1 adds 50000 * 1 / 10000 = 5 points.
            Player.score += energy * Player.size / 10000;

            PowerScript.addPower(energy);

            Main.PlayAudioClip(Main.clips[4], collision.contacts[0].point);

            Main.DisposeOfAPill(gameObject);
        }
    }
}
