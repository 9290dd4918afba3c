using UnityEngine;

public class GravityEaseIn : MonoBehaviour {

    public float target = 9.81f;
    public float duration = 2;

    float current = 0;

	void Update () {

		// Gravity ramps linearly from zero to target: halfway through duration it is half of
		// target. Once duration has passed, the script disables itself.
		if(current < duration)
        {
            current += Time.deltaTime;
            if (current > duration)
            {
                current = duration;
                GetComponent<GravityEaseIn>().enabled = false;
            }

            Physics.gravity = new Vector3(0, -(current / duration) * target, 0);
        }

    }
}
