using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds in code what the game's scene would hold, runs the frames and
/// reports contacts as the engine would.
/// </summary>
public static class Scene
{
    public static GameObject ball, cam, bar, restart;
    static HashSet<GameObject> started = new HashSet<GameObject>();

    static Scene() => SceneManager.sceneLoaded += index => Build();

    /// <summary>
    /// Prefabs are assets outside the scene, so they are kept inactive.
    /// </summary>
    static GameObject Prefab(string name, params Type[] components)
    {
        var prefab = new GameObject(name, components);
        prefab.SetActive(false);
        return prefab;
    }

    static Text Label(string name) => new GameObject(name, typeof(Text)).GetComponent<Text>();

    public static void Build()
    {
        started.Clear();
        var main = new GameObject("Main", typeof(Main), typeof(GravityEaseIn)).GetComponent<Main>();
        // Blank placeholder clips of half a second: 0 and 1 knocks, 2 crash, 3 growth, 4 pickup, 5 merge.
        main.myClips = Array.ConvertAll(new[] { "knock", "knock2", "crash", "grow", "pickup", "merge" }, clip => AudioClip.Create(clip, 22050, 1, 44100, false));
        main.myPillPrefab = Prefab("Pill", typeof(Rigidbody), typeof(Collider), typeof(Renderer), typeof(Pills));
        main.myAudioSourcePrefab = Prefab("Sound", typeof(AudioSource), typeof(AudioSourceDispose));

        var town = new GameObject("Town", typeof(CreateTownScript)).GetComponent<CreateTownScript>();
        town.prefabs = new List<GameObject> { Prefab("Block", typeof(Rigidbody), typeof(Collider), typeof(Renderer), typeof(CubeCollision)) };
        town.buildingCount = 5;

        ball = new GameObject("Ball", typeof(Rigidbody), typeof(Collider), typeof(Player));
        ball.GetComponent<Rigidbody>().mass = 1000;
        ball.transform.position = new Vector3(0, 1, -55);
        cam = new GameObject("Camera", typeof(Camera), typeof(LookAtScript));
        cam.transform.position = new Vector3(0, 8, -65);
        cam.GetComponent<LookAtScript>().target = ball;

        bar = new GameObject("PowerBar", typeof(RectTransform), typeof(PowerScript));
        var power = bar.GetComponent<PowerScript>();
        power.scoreText = Label("Score");
        power.ballSizeText = Label("BallSize");
        power.gameOver = new GameObject("GameOver", typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        power.gameOver.alpha = 0;
        power.gameOver.interactable = false;
        power.tutpower = Label("TutPower");
        power.tutsmash = Label("TutSmash");
        power.tutpickup = Label("TutPickup");
        power.tutgrow = Label("TutGrow");
        power.tutscore = Label("TutScore");
        power.tutrclick = Label("TutRClick");
        restart = new GameObject("Restart", typeof(Button), typeof(Restart));
    }

    /// <summary>
    /// One fixed step: Start once on new objects, then FixedUpdate and Update on active ones.
    /// </summary>
    public static void Frame(int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            var objects = UnityEngine.Object.FindObjectsOfType<GameObject>();
            foreach (var go in objects)
                if (started.Add(go)) go.SendMessage("Start");
            foreach (var go in objects)
                if (go && go.activeSelf) go.SendMessage("FixedUpdate");
            foreach (var go in objects)
                if (go && go.activeSelf) go.SendMessage("Update");
            Time.time += Time.deltaTime;
        }
    }

    /// <summary>
    /// Reports a contact to both bodies, as the physics engine does.
    /// </summary>
    public static void Contact(GameObject a, GameObject b, Vector3 impulse, Vector3 point)
    {
        var contacts = new[] { new ContactPoint { point = point } };
        a.SendMessage("OnCollisionEnter", new Collision { impulse = impulse, contacts = contacts, collider = b.GetComponent<Collider>() });
        b.SendMessage("OnCollisionEnter", new Collision { impulse = impulse, contacts = contacts, collider = a.GetComponent<Collider>() });
    }
}
