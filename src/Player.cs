using UnityEngine;

public class Player : MonoBehaviour {

    public static GameObject myPlayer;

    public static float size = 1;
    public static float forcesize = 1;

    public static float score = 0;

    public static bool gameOver = false;

    private float playerSize = 1;

    void Start()
    {
        myPlayer = gameObject;
    }
    void Update () {
        if (gameOver) return;

        // Rescales only when the shared size has changed since the last applied value.
        if (size != playerSize)
        {
            // Scale grows with the square root of size and mass grows linearly: size 4 gives scale
            // 2 and mass 4000.
            gameObject.transform.localScale = new Vector3(1, 1, 1) * Mathf.Sqrt(size);
            gameObject.GetComponent<Rigidbody>().mass = 1000 * size;

            playerSize = size;
            forcesize = Mathf.Sqrt(playerSize);
        }
	}
}
