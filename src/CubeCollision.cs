using UnityEngine;

using UnityEngine.UI;


public class CubeCollision : MonoBehaviour {

	void OnCollisionEnter(Collision collision)
    {
        if (Player.gameOver) return;

        // Impulse divided by the fixed step gives the average contact force. Only hits above the
        // blowup threshold destroy the block.
        if (collision.impulse.magnitude / Time.fixedDeltaTime > PowerScript.cubeCollisionBlowupForce) // max impulse strength
        {
            // Score scales with ball size: size 1 earns 100 per block.
            Player.score += Player.size * 100; // gain score

            // Each destroyed block drops PowerScript.pills pickups at the first contact point.
            for (int i = 0; i < PowerScript.pills; i++)
                Main.MakeAPill(collision.contacts[0].point);


            Main.PlayAudioClip(Main.clips[2], collision.contacts[0].point);

            Destroy(gameObject);
        }
        else if (collision.impulse.magnitude / Time.fixedDeltaTime > PowerScript.cubeCollisionSoundForce)
        {
            if (Random.value > 0.5f)
                Main.PlayAudioClip(Main.clips[1], collision.contacts[0].point);
            else
                Main.PlayAudioClip(Main.clips[0], collision.contacts[0].point);
        }
    }
}
