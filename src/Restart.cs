using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using UnityEngine.SceneManagement;

public class Restart : MonoBehaviour {

	void Start () {
        Button button = GetComponent<Button>();

        button.onClick.AddListener(OnClick);
	}

    void OnClick()
    {
        // Statics survive LoadScene, so they are set back to their initial values before the scene
        // reloads.
        PowerScript.power = 500000;
        PowerScript.maxPower = 1000000;
        Player.size = 1;
        Player.score = 0;
        Player.forcesize = 1;
        Player.gameOver = false;
        SceneManager.LoadScene(0);
    }
}
