using UnityEngine;

public class LookAtScript : MonoBehaviour
{
    public GameObject target;
    public Vector3 delta = new Vector3(0,7,0);

    public float forceMultiplier = 10;

    public float forceCost = 0.0001f;

    public float maxDist = 10;
    public float minDist = 5;

    Vector3 direction;

    private void Update()
    {
        Vector2 scrollDelta = Input.mouseScrollDelta;
        if (scrollDelta.y != 0)
        {
            // Scrolling up lowers the camera offset, which is clamped to 3..100 units above the
            // target.
            delta.y -= scrollDelta.y;

            if (delta.y < 3) delta.y = 3;
            if (delta.y > 100) delta.y = 100;
        }

        transform.LookAt(target.transform);


        Vector3 posdelta = transform.position - target.transform.position - delta;

        float dist = posdelta.magnitude;

        // The camera only follows when it is farther than maxDist from its offset point. Since
        // maxDist - dist is negative, the step moves toward that point, faster the larger the
        // excess.
        if(dist > maxDist)
        {
            transform.position += posdelta / dist * (maxDist - dist) * Time.deltaTime;
        }
    }

    void FixedUpdate () {
        if (Player.gameOver) return;


        if (Input.GetMouseButton(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Clicks are projected onto the ground plane at y=0.
            Plane plane = new Plane(Vector3.up, Vector3.zero);
            float distance = 0; 
            if (plane.Raycast(ray, out distance))
            {
                direction = ray.GetPoint(distance) - target.transform.position;
                direction.y = 0;

                // The push length is capped at 20, which bounds both the force and the power cost
                // per step.
                if(direction.magnitude > 20)
                {
                    direction = direction / direction.magnitude * 20;
                }

                Rigidbody rb = target.GetComponent<Rigidbody>();
                rb.AddForce(direction * forceMultiplier * Player.forcesize);

                // Power drain grows with push length and ball size.
                PowerScript.power -= direction.magnitude * forceMultiplier * forceCost * Player.size;
            }
        }

        if (Input.GetMouseButton(1))
        {

            foreach (var pill in Pills.allPills)
            {
                Vector3 pull = Player.myPlayer.transform.position - pill.transform.position;
                float distance = pull.magnitude;
                // Only pills within 10 times the ball size are pulled. The pull strengthens as
                // they get closer, and each pull costs power.
                if (distance > 10 * Player.size) continue;

                pull = pull / distance;

                Vector3 force = pull * 300 * Player.size / distance;

                pill.GetComponent<Rigidbody>().AddForce(force);

                PowerScript.power -= force.magnitude * 0.1f;
            }
        }
    }
}
