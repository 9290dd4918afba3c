/*
 * Plays the game headlessly through six numbered stages. Each stage moves the ball, sets the
 * stubbed mouse or reports contacts, advances fixed frames, and then prints one Report line.
 * Scene.Build must run before any Frame, because each Frame runs Start once on new objects before
 * their updates. The stages depend on one another: the smashes of stage 3 supply the pills of
 * stage 4, and the restart needs stage 6 to have reached game over.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays every job of the game from its start and prints what the scripts computed.
/// </summary>
static class Program
{
    static void Report(string step)
    {
        // FindObjectsOfType skips inactive objects, so the playing count covers only sources on
        // active objects.
        var sounds = UnityEngine.Object.FindObjectsOfType<AudioSource>();
        var hud = Scene.bar.GetComponent<PowerScript>();
        Console.WriteLine($"{step}: score {Player.score:0.0}, power {PowerScript.power:0}/{PowerScript.maxPower:0}, size {Player.size:0.00}, "
            + $"ball scale {Scene.ball.transform.localScale.x:0.00} mass {Scene.ball.GetComponent<Rigidbody>().mass:0}, "
            + $"pills {Pills.allPills.Count} live {(global::Main.pillRepo.Count)} pooled, sounds {sounds.Count(s => s.isPlaying)} playing {(global::Main.audioClipRepo.Count)} pooled, "
            + $"bar {Scene.bar.GetComponent<RectTransform>().sizeDelta.x:0}, texts '{hud.scoreText.text}' '{hud.ballSizeText.text}', "
            + $"gravity {Physics.gravity.y:0.00}, camera height {Scene.cam.transform.position.y - Scene.ball.transform.position.y:0.0}");
    }

    /// <summary>
    /// Moves the ball beside a block and reports the contact with the given impulse.
    /// </summary>
    static void Hit(float impulse)
    {
        // First throws once no active block is left; after a smash it takes whichever block the
        // scene lists next.
        var block = UnityEngine.Object.FindObjectsOfType<CubeCollision>().First().gameObject;
        // The ball sits 1.2 to the block's -x side, the contact point lies halfway (0.6 from
        // each), and the impulse points along +x.
        Scene.ball.transform.position = block.transform.position - new Vector3(1.2f, 0, 0);
        Scene.Contact(Scene.ball, block, new Vector3(impulse, 0, 0), block.transform.position - new Vector3(0.6f, 0, 0));
    }

    static void Main()
    {
        Scene.Build();
        Scene.Frame(50);
        Report($"1. town built ({UnityEngine.Object.FindObjectsOfType<FixedJoint>().Length} joints), gravity easing in");
        Scene.Frame(51);
        Report($"1. gravity eased in, GravityEaseIn enabled: {UnityEngine.Object.FindObjectsOfType<GravityEaseIn>()[0].enabled}");

        // This is 150 pixels above the centre of the stub's 800x600 screen.
        Input.mousePosition = new Vector3(400, 450, 0);
        Input.mouseButtons[0] = true;
        Scene.Frame(10);
        Input.mouseButtons[0] = false;
        Report($"2. left mouse held: ball velocity {Scene.ball.GetComponent<Rigidbody>().velocity}");

        // A 2000 impulse only knocks the block; 5000 smashes it and drops its pills.
        Hit(2000);
        Scene.Frame();
        Report($"3. soft hit knocks: {UnityEngine.Object.FindObjectsOfType<CubeCollision>().Length} blocks");
        Hit(5000);
        Scene.Frame();
        Report($"3. hard hit smashes: {UnityEngine.Object.FindObjectsOfType<CubeCollision>().Length} blocks");

        // 110 frames are 2.2 s, past the 102 frames after which the tests find pills able to
        // merge.
        Scene.Frame(110);
        // Copied first, since merges and pickups change allPills.
        var pills = Pills.allPills.ToArray();
        Input.mouseButtons[1] = true;
        Scene.Frame();
        Input.mouseButtons[1] = false;
        Report($"4. pills unlocked and pulled: a pill's velocity {pills[0].GetComponent<Rigidbody>().velocity}");
        Scene.Contact(pills[0].gameObject, pills[1].gameObject, Vector3.zero, pills[0].transform.position);
        Scene.Frame();
        Report($"4. a pill merged another: its scale {pills[0].transform.localScale.x:0.00}");
        // Repeats until the bar overflows and size leaves 1; if the ready pills are not enough,
        // another block is smashed and its pills get 110 frames to become ready.
        while (Player.size == 1)
        {
            foreach (var pill in Pills.allPills.ToArray())
                Scene.Contact(Scene.ball, pill.gameObject, Vector3.zero, pill.transform.position);
            Scene.Frame();
            Report("4. the ball picked up the ready pills");
            if (Player.size == 1)
            {
                Hit(5000);
                Scene.Frame(110);
            }
        }
        Report("4. the bar overflowed and the ball grew");

        // A negative wheel delta raises the camera.
        Input.mouseScrollDelta = new Vector2(0, -5);
        Scene.Frame();
        Input.mouseScrollDelta = new Vector2(0, 0);
        Scene.ball.transform.position += new Vector3(20, 0, 0);
        Scene.Frame(300);
        Report($"5. wheel turned, ball moved 20: camera {(Scene.cam.transform.position - Scene.ball.transform.position).magnitude:0.0} from the ball");

        while (!Player.gameOver) Scene.Frame();
        var hud = Scene.bar.GetComponent<PowerScript>();
        Report($"6. power ran out: game-over panel alpha {hud.gameOver.alpha}, tip alpha {hud.tutpower.color.a}");
        // The click reloads the scene, and Scene rebuilds it through sceneLoaded, so Scene.ball
        // and Scene.bar now refer to new objects.
        Scene.restart.GetComponent<Button>().onClick.Invoke();
        Scene.Frame(5);
        Report($"6. restarted: game over {Player.gameOver}");
    }
}
