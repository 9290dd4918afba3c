/*
 * Tests the game scripts against the stubbed engine and the example's Scene host. They mostly set
 * the scripts' statics and call them directly, report contacts through Scene.Contact and advance
 * with Scene.Frame. Every test starts from a fresh scene taken through a restart. Because game
 * state lives in statics that all the tests share, the attribute below runs the tests one at a
 * time. The expected numbers use the stub's fixed step of 0.02 for both deltaTime and
 * fixedDeltaTime.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The scripts keep their state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scene, started from the values that Restart sets.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Time and input are reset because the statics keep what the last test left. The first Frame
    /// runs Start on the built objects, the click reloads the scene, and the second Frame starts
    /// the rebuilt objects.
    /// </summary>
    public GameTests()
    {
        Time.time = 0;
        Input.mouseButtons = new bool[3];
        Input.mouseScrollDelta = new Vector2(0, 0);
        Scene.Build();
        Scene.Frame();
        Scene.restart.GetComponent<Button>().onClick.Invoke();
        Scene.Frame();
    }

    static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();
    static GameObject Block => All<CubeCollision>()[0].gameObject;
    static Vector3 Ball => Scene.ball.transform.position;
    /// <summary>
    /// isPlaying holds only for the clip's length, 0.5 s (25 frames) for the example's clips, so
    /// this finds only a recently started sound.
    /// </summary>
    static bool Plays(int clip) => All<AudioSource>().Any(s => s.isPlaying && s.clip == Main.clips[clip]);
    static Pills Pill(Vector3 position) => Main.MakeAPill(position).GetComponent<Pills>();
    static void Hit(GameObject block, float impulse) => Scene.Contact(Scene.ball, block, new Vector3(impulse, 0, 0), block.transform.position);
    static void Touch(Component a, Component b) => Scene.Contact(a.gameObject, b.gameObject, Vector3.zero, a.transform.position);

    /// <summary>
    /// Maps a position to grid indices with 1.2 spacing and ground row at y = 1; for example, (2.4,
    /// 2.2, -1.2) gives (2, 1, -1).
    /// </summary>
    static (int, int, int) Cell(Vector3 p) => (Mathf.RoundToInt(p.x / 1.2f), Mathf.RoundToInt((p.y - 1) / 1.2f), Mathf.RoundToInt(p.z / 1.2f));

    [Fact]
    public void TownJoinsEachAdjacentPairOfBlocksOnce()
    {
        // Captures standard output around the reloaded scene's first frame; the last assert
        // expects exactly the pair count printed.
        SceneManager.LoadScene(0);
        var log = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(log);
        Scene.Frame();
        Console.SetOut(stdout);

        var cells = All<CubeCollision>().Select(c => Cell(c.transform.position)).ToHashSet();
        // Counts each adjacent pair once by checking only the lower neighbour on each axis: cells
        // (0,0,0), (1,0,0) and (1,1,0) give 1 + 1 = 2.
        int pairs = cells.Sum(c => new[] { (c.Item1 - 1, c.Item2, c.Item3), (c.Item1, c.Item2 - 1, c.Item3), (c.Item1, c.Item2, c.Item3 - 1) }.Count(cells.Contains));
        var joints = All<FixedJoint>();
        // Together with the next assert, both the joint count and the distinct ordered cell pairs
        // must equal the adjacent pairs.
        Assert.Equal(pairs, joints.Select(j => (Cell(j.transform.position), Cell(j.connectedBody.transform.position))).Distinct().Count());
        Assert.Equal(pairs, joints.Length);
        Assert.All(joints, j => Assert.Equal(1.2f, (j.transform.position - j.connectedBody.transform.position).magnitude, 1e-3f));
        Assert.All(joints, j => Assert.True(j.breakForce == 100 && j.breakTorque == 100));
        Assert.Equal(pairs.ToString(), log.ToString().Trim());
    }

    [Fact]
    public void HardHitScoresBySizeDropsPillsAndDestroysTheBlock()
    {
        var block = Block;
        Player.size = 2;
        float score = Player.score;
        Hit(block, 5000);
        Assert.Equal(score + 200, Player.score, 1e-3f);
        Assert.Equal(PowerScript.pills, Pills.allPills.Count);
        Assert.All(Pills.allPills, p => Assert.Equal(block.transform.position, p.transform.position));
        // Clip 2 is the crash clip in Scene.Build; block == null relies on the stub's immediate
        // Destroy.
        Assert.True(Plays(2));
        Assert.True(block == null);
    }

    [Fact]
    public void SofterHitOnlyKnocksAndNothingHappensAfterGameOver()
    {
        var block = Block;
        float score = Player.score;
        // 500 is expected to stay silent, and 2000 to play either knock clip, 0 or 1.
        Hit(block, 500);
        Assert.DoesNotContain(All<AudioSource>(), s => s.isPlaying);
        Hit(block, 2000);
        Assert.True(Plays(0) || Plays(1));
        Player.gameOver = true;
        Hit(block, 5000);
        Assert.True(block);
        Assert.Empty(Pills.allPills);
        Assert.Equal(score, Player.score);
    }

    [Fact]
    public void ReadyPillsMergeAndTheBallPicksThemUp()
    {
        Pills a = Pill(Ball + new Vector3(3, 0, 0)), b = Pill(Ball + new Vector3(5, 0, 0));
        Assert.Equal(new Color(1, 0, 0), a.GetComponent<Renderer>().material.color);
        // 102 frames are 2.04 s; in that time a new pill's colour goes from red to cyan.
        Scene.Frame(102);
        Assert.Equal(new Color(0, 1, 1), a.GetComponent<Renderer>().material.color);

        Touch(a, b);
        // Two pills of scale 0.4 are expected to merge into 0.4 × √2 ≈ 0.566.
        Assert.Equal(0.4f * Mathf.Sqrt(2), a.transform.localScale.x, 1e-4f);
        Scene.Frame();
        Assert.False(b.gameObject.activeSelf);
        Assert.Contains(b.gameObject, Main.pillRepo);
        Assert.True(Plays(5));

        float power = PowerScript.power, score = Player.score;
        Scene.Contact(Scene.ball, a.gameObject, Vector3.zero, a.transform.position);
        Assert.Equal(power + 2 * PowerScript.pillEnergy, PowerScript.power);
        Assert.Equal(score + 10, Player.score, 1e-3f);
        Assert.True(Plays(4));
        Assert.DoesNotContain(a, Pills.allPills);
        // b was pooled before a, so the next pill from the pool is expected to be a.
        Assert.Same(a.gameObject, Main.MakeAPill(Ball));
    }

    [Fact]
    public void LockedPillNeitherMergesNorIsPickedUp()
    {
        Pills a = Pill(Ball + new Vector3(3, 0, 0)), b = Pill(Ball + new Vector3(5, 0, 0));
        float power = PowerScript.power;
        Touch(a, b);
        Scene.Contact(Scene.ball, a.gameObject, Vector3.zero, a.transform.position);
        Assert.Equal(0.4f, a.transform.localScale.x);
        Assert.Equal(power, PowerScript.power);
        Assert.Equal(2, Pills.allPills.Count);
    }

    [Fact]
    public void PooledPillDestroyedBySceneLoadIsReplaced()
    {
        // The reload destroys the pooled pill, so MakeAPill must then hand out a live, active one.
        var pill = Main.MakeAPill(Ball);
        Main.DisposeOfAPill(pill);
        SceneManager.LoadScene(0);
        Scene.Frame();
        var replacement = Main.MakeAPill(Ball);
        Assert.True(pill == null);
        Assert.True(replacement && replacement.activeSelf);
    }

    [Fact]
    public void OneSoundPlaysPerCellAndIsReusedWhenDone()
    {
        var at = new Vector3(10, 1, 10);
        Main.PlayAudioClip(Main.clips[0], at);
        Main.PlayAudioClip(Main.clips[1], at + new Vector3(0.3f, 0, 0));
        var source = Assert.Single(All<AudioSource>(), s => s.isPlaying);
        Assert.Same(Main.clips[0], source.clip);

        // 30 frames are 0.6 s, past the 0.5 s clip, so the source is expected back in the pool and
        // reused at that spot.
        Scene.Frame(30);
        Assert.Contains(source.gameObject, Main.audioClipRepo);
        Main.PlayAudioClip(Main.clips[2], at);
        Assert.True(source.isPlaying && source.clip == Main.clips[2]);
    }

    [Fact]
    public void OverflowGrowsBarAndBall()
    {
        // 950,000 + 100,000 = 1,050,000 passes the 1,000,000 maximum; the expected results are
        // maximum 1,100,000, power 735,000 (0.7 × 1,050,000) and size 1.1.
        PowerScript.power = 950000;
        PowerScript.addPower(100000);
        Assert.Equal(1100000, PowerScript.maxPower, 1f);
        Assert.Equal(735000, PowerScript.power, 1f);
        Assert.Equal(1.1f, Player.size);
        Assert.True(Plays(3));

        // After a frame the ball is expected to scale by √1.1 ≈ 1.049 and weigh 1000 × 1.1 = 1100.
        Scene.Frame();
        Assert.Equal(Mathf.Sqrt(1.1f), Scene.ball.transform.localScale.x);
        Assert.Equal(1100, Scene.ball.GetComponent<Rigidbody>().mass, 1e-2f);
        Assert.Equal(Mathf.Sqrt(1.1f), Player.forcesize);
    }

    [Fact]
    public void PowerDrainsBySizeAndTheHudFollowsItToGameOver()
    {
        var hud = Scene.bar.GetComponent<PowerScript>();
        Player.size = 2;
        Time.time = 7;
        float power = PowerScript.power, score = Player.score;
        Scene.Frame();
        // At size 2 one frame is expected to drain 2 × 10,000 × 0.02 = 400 power and to size the
        // bar to power / maxPower of 391.
        Assert.Equal(power - 2 * 10000 * Time.deltaTime, PowerScript.power, 1f);
        Assert.Equal(score + Time.deltaTime, Player.score, 1e-4f);
        Assert.Equal(PowerScript.power / PowerScript.maxPower * 391, Scene.bar.GetComponent<RectTransform>().sizeDelta.x, 1e-2f);
        Assert.Equal("2.00", hud.ballSizeText.text);
        Assert.Equal(Mathf.RoundToInt(Player.score).ToString(), hud.scoreText.text);
        Assert.Equal(0, hud.tutpower.color.a);
        Assert.Equal(1, hud.tutsmash.color.a);

        PowerScript.power = 100;
        Scene.Frame();
        Assert.True(Player.gameOver);
        Assert.True(hud.gameOver.alpha == 1 && hud.gameOver.interactable);
    }

    [Fact]
    public void MousePushesTheBallPullsPillsAndTheCameraFollows()
    {
        // The ray through the screen's centre meets the ground 10/7 ahead of the ball.
        Input.mousePosition = new Vector3(400, 300, 0);
        Input.mouseButtons[0] = true;
        PowerScript.power = 1000;
        Scene.cam.SendMessage("FixedUpdate");
        // Expected force is 10 × the distance, so the velocity is 10/7 × 10 / 1000 × 0.02 ≈
        // 0.000286, and power drops by distance × 10 × 0.0001.
        Assert.Equal(10f / 7 * 10 / 1000 * Time.fixedDeltaTime, Scene.ball.GetComponent<Rigidbody>().velocity.z, 1e-6f);
        Assert.Equal(1000 - 10f / 7 * 10 * 0.0001f, PowerScript.power, 1e-4f);

        Input.mouseButtons = new bool[] { false, true, false };
        var pill = Pill(Ball + new Vector3(5, 0, 0));
        Scene.cam.SendMessage("FixedUpdate");
        // A pill 5 to the ball's +x is expected to gain -300 / 5 × 0.02 = -1.2 along x, towards
        // the ball.
        Assert.Equal(-300f / 5 * Time.fixedDeltaTime, pill.GetComponent<Rigidbody>().velocity.x, 1e-4f);

        Scene.ball.transform.position += new Vector3(0, 0, 20);
        Scene.cam.SendMessage("Update");
        // With the ball at (0, 1, -35), the camera at (0, 8, -65) should face (0, -7, 30) and move
        // 20 × 0.02 = 0.4 along z.
        Assert.Equal(new Vector3(0, -7, 30).normalized.z, Scene.cam.transform.forward.z, 1e-5f);
        Assert.Equal(-65 + 20 * Time.deltaTime, Scene.cam.transform.position.z, 1e-3f);
    }

    [Fact]
    public void PushIsCappedAt20AndPillsBeyond10SizesAreNotPulled()
    {
        Input.mousePosition = new Vector3(400, 599, 0);
        Input.mouseButtons = new bool[] { true, true, false };
        var pill = Pill(Ball + new Vector3(10.5f, 0, 0));
        Scene.cam.SendMessage("FixedUpdate");
        // The push is expected at its cap of 20: 20 × 10 / 1000 × 0.02 = 0.004. The pill 10.5 away
        // at size 1 is expected to stay unpulled.
        Assert.Equal(20f * 10 / 1000 * Time.fixedDeltaTime, Scene.ball.GetComponent<Rigidbody>().velocity.magnitude, 1e-6f);
        Assert.Equal(Vector3.zero, pill.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void CameraHeightStaysWithin3To100()
    {
        var look = Scene.cam.GetComponent<LookAtScript>();
        Input.mouseScrollDelta = new Vector2(0, -200);
        Scene.cam.SendMessage("Update");
        Assert.Equal(100, look.delta.y);
        Input.mouseScrollDelta = new Vector2(0, 200);
        Scene.cam.SendMessage("Update");
        Assert.Equal(3, look.delta.y);
    }

    [Fact]
    public void GravityEasesInThenTheScriptDisablesItself()
    {
        // With the constructor's two frames, 51 have run here and gravity is expected at half,
        // -4.905.
        Scene.Frame(49);
        Assert.Equal(-9.81f / 2, Physics.gravity.y, 1e-3f);
        Scene.Frame(60);
        Assert.Equal(-9.81f, Physics.gravity.y, 1e-5f);
        Assert.False(All<GravityEaseIn>()[0].enabled);
    }

    [Fact]
    public void RestartResetsTheGameAndLoadsTheSceneAgain()
    {
        var ball = Scene.ball;
        Player.size = Player.forcesize = 2;
        Player.score = 50;
        PowerScript.maxPower = 5;
        PowerScript.power = 0;
        Scene.Frame();
        Assert.True(Player.gameOver);

        Scene.restart.GetComponent<Button>().onClick.Invoke();
        Scene.Frame();
        Assert.True(ball == null);
        Assert.Same(Scene.ball, Player.myPlayer);
        Assert.False(Player.gameOver);
        Assert.Equal((1f, 1f, 1000000f), (Player.size, Player.forcesize, PowerScript.maxPower));
        // Restart is expected to set 500,000 power and score 0; one frame at size 1 then drains
        // 10,000 × 0.02 = 200 and adds 0.02 to the score.
        Assert.Equal(500000 - 10000 * Time.deltaTime, PowerScript.power, 1f);
        Assert.Equal(Time.deltaTime, Player.score, 1e-5f);
    }
}
