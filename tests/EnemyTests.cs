/*
 * Checks enemy and hazard behaviour in the level-16 Theme02 scene: police patrols, detection,
 * attacks and bursts, patrolling guards with eyes and guns, alarm lights, lasers, blinking beams,
 * CCTV sweeps, and a few small helper scripts. Each test builds its enemies in code with the
 * helpers at the top, then advances time through Host.Frame or Host.Run and asserts on positions,
 * flags, tints and StaticVariables. Cop and Guard keep their objects inactive while components and
 * fields are set, and activate them only at the end. When and Track turn frame-by-frame polling
 * into a time or a min/max range, so timing assertions are in seconds of simulated time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Vehicles.Ball;
using Input = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager;
using Xunit;

public class EnemyTests : GameTest
{
    /// <summary>
    /// The level is set before Load so the selection is already in place when the Theme02 scene
    /// loads.
    /// </summary>
    public EnemyTests() { StaticVariables.iSelectedLevel = 16; Load("Theme02"); }

    /// <summary>
    /// The player's character, reached through the user-control component on the scene's player.
    /// </summary>
    static ThirdPersonCharacter Me => Find<ThirdPersonUserControl>().m_Character;
    /// <summary>
    /// A point on the ground plane (y = 0); most positions here are measured from the origin.
    /// </summary>
    static Vector3 V(float x, float z) => new Vector3(x, 0, z);
    /// <summary>
    /// Reads the material's "_TintColor", which eyes and lights change when they alert.
    /// </summary>
    static Color Tint(GameObject g) => g.GetComponent<Renderer>().material.GetColor("_TintColor");

    /// <summary>
    /// Creates a named object, optionally under a parent, at a local position (a world position
    /// when there is no parent). A null trigger adds no collider, true adds a trigger BoxCollider,
    /// and false adds a solid one.
    /// </summary>
    static GameObject Go(string name, Vector3 p, GameObject parent = null, bool? trigger = null)
    {
        GameObject g = Scenes.Obj(name, parent);
        g.transform.localPosition = p;
        if (trigger != null) g.AddComponent<BoxCollider>().isTrigger = trigger.Value;
        return g;
    }

    /// <summary>
    /// Builds a police officer with a solid collider, a "Police"-tagged Hand child, a Rigidbody, an
    /// AI level, a life bar and a waypoint path. The object is deactivated after the collider is
    /// added and reactivated at the end, so AICharacterControl's startup runs only once its fields
    /// are set.
    /// </summary>
    static AICharacterControl Cop(Vector3 p, int level = 1, params Vector3[] path)
    {
        GameObject g = Go("Police", p, null, false);
        Go("Hand", V(0, 1.5f), g, false).tag = g.tag = "Police";
        g.SetActive(false); g.AddComponent<Rigidbody>();
        AICharacterControl c = g.AddComponent<AICharacterControl>();
        c.i_AILevel = level;
        // The Bar image sits under a LifeBar object under the officer; tests check that LifeBar
        // parent to see the bar hidden on death.
        c.img_LifeBar = Go("Bar", p, Go("LifeBar", p, g)).AddComponent<Image>();
        // Each waypoint is its own root object, so path points are world positions.
        c.AI_Path.AddRange(path.Select(v => Go("Point", v).transform));
        g.SetActive(true);
        return c;
    }

    /// <summary>
    /// Builds a patrolling guard whose route is the given points followed by its own start, so the
    /// loop ends back where it began. Its Eye child is a trigger box eyeZ ahead of it along z, with
    /// a renderer whose tint shows the alert state.
    /// </summary>
    static AI_PatrollingScript Guard(float x, float z, float eyeZ, params Vector3[] points)
    {
        GameObject g = Go("Guard", V(x, z));
        g.SetActive(false);
        g.AddComponent<NavMeshAgent>(); g.AddComponent<Animator>();
        AI_PatrollingScript s = g.AddComponent<AI_PatrollingScript>();
        s.PatrolingLIst.AddRange(points.Append(V(x, z)).Select(v => Go("Point", v).transform));
        s._goEyeObj = Go("Eye", V(0, eyeZ), g, true);
        s._goEyeObj.AddComponent<MeshRenderer>();
        s._goEyeObj.AddComponent<TriggerDitectionFOrEYE>().isAIPlayer = true;
        g.SetActive(true);
        return s;
    }

    /// <summary>
    /// A light at the origin with a trigger MeshCollider and a renderer; a detecting light turns
    /// off its collider and changes its tint.
    /// </summary>
    static GameObject Light()
    {
        GameObject l = Go("Light", V(0, 0));
        l.AddComponent<MeshCollider>().isTrigger = true; l.AddComponent<MeshRenderer>();
        l.AddComponent<TriggerDitectionFOrEYE>().isLight = true;
        return l;
    }

    /// <summary>
    /// A blinking beam with the given on and off times and player detection. Its renderer starts
    /// disabled and is returned so tests can watch when the beam is shown.
    /// </summary>
    static Renderer Beam(float onTime, float offTime)
    {
        DoneLaserBlinking k = Go("Beam", V(0, 0), null, true).AddComponent<DoneLaserBlinking>();
        k.onTime = onTime; k.offTime = offTime;
        k.gameObject.AddComponent<DoneLaserPlayerDetection>();
        Renderer r = k.gameObject.AddComponent<MeshRenderer>(); r.enabled = false;
        return r;
    }

    /// <summary>
    /// Polls the condition before each 0.02 s frame for up to 1000 frames (20 s). It returns
    /// elapsed time, e.g. true on the 25th check gives 24 * 0.02 = 0.48, or -1 if it never holds.
    /// </summary>
    static float When(Func<bool> holds)
    {
        for (int i = 0; i < 1000; i++, Host.Frame(0.02f)) if (holds()) return i * 0.02f;
        return -1;
    }

    /// <summary>
    /// Samples v before each of the given frames and keeps its lowest and highest value; the state
    /// after the final frame is not sampled. 1600 frames of 0.02 cover 32 s.
    /// </summary>
    static (float lo, float hi) Track(Func<float> v, int frames, float dt)
    {
        float lo = v(), hi = lo;
        for (int i = 0; i < frames; i++, Host.Frame(dt)) { lo = Math.Min(lo, v()); hi = Math.Max(hi, v()); }
        return (lo, hi);
    }

    [Fact]
    public void PolicePatrolOpenDoorsAndWaitOutOfPlay()
    {
        // The door stands at z -23, between the officer's two waypoints at -20 and -26, so the
        // patrol passes through it.
        GameObject door = Go("door_entrance_R01", V(20, -23), null, false); door.AddComponent<PoliceDoorOpenScript>();
        AICharacterControl c = Cop(V(20, -20), 1, V(20, -20), V(20, -26));
        // The agent's destination must go to the second point, back to the first, then to the
        // second again, each within 20 s, which shows the path is walked back and forth.
        foreach (int i in new[] { 1, 0, 1 }) Assert.True(When(() => c.GetComponent<NavMeshAgent>().destination == c.AI_Path[i].position) >= 0);
        Assert.Equal(80f, door.transform.localEulerAngles.y, 1);
        // Neither a paused game nor an in-game number puzzle may let the officer move: over two
        // seconds it must shift less than 0.02.
        StaticVariables.mGameState = e_GAME_STATE.Pause;
        Vector3 at = c.transform.position;
        Host.Run(1f);
        StaticVariables.mGameState = e_GAME_STATE.InGame; StaticVariables.b_isNumberGame = true;
        Host.Run(1f);
        Assert.True(Vector3.Distance(at, c.transform.position) < 0.02f);
    }

    [Fact]
    public void PoliceWithin10ChaseWithOfficersWithin20()
    {
        // Near stands 9.5 from the origin and mate 15 from near but about 17.76 from the origin;
        // far is 40 away. Mate ending under 17 from the origin shows it has closed in alongside
        // near.
        AICharacterControl near = Cop(V(0, -9.5f), 1, V(0, -9.5f)), mate = Cop(V(15, -9.5f)), far = Cop(V(0, -40), 1, V(0, -40));
        Host.Run(2f);
        Assert.True(near.isPlayerDetected && mate.isPlayerDetected && !far.isPlayerDetected && mate.transform.position.magnitude < 17);
    }

    [Fact]
    public void PlayerAttackHurtsAndKillsPolice()
    {
        // The officer stands 0.8 ahead on -z, within reach of a punch.
        AICharacterControl c = Cop(V(0, -0.8f));
        Input.SetButtonDown("Attack");
        Host.Run(0.1f);
        Assert.Equal(35, StaticVariables.iXPOnHit);
        // One hit leaves 80% of the officer's life on its bar.
        Assert.Equal(0.8f, c.img_LifeBar.fillAmount, 3);
        Host.Run(2f); Assert.True(c.character.mb_IsDead && !c.img_LifeBar.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void Level2PoliceBurstsHold5Or6HitsOfOneEach()
    {
        // 1000 health keeps the player alive through the eight recorded hits.
        Me.mi_CurrentHealth = Me.mi_InitialHealth = 1000;
        Animator a = Cop(V(0, -1.8f), 2, V(0, -1.8f)).GetComponent<Animator>();
        var times = new List<float>();
        // n is set to the trigger count before each frame, so Skip(n) afterwards sees only the
        // triggers set in that frame. The loop stops at eight attacks or 30 s of game time.
        for (int n = 0; times.Count < 8 && Time.time < 30; n = a.triggers.Count, Host.Frame(0.02f))
            if (a.triggers.Skip(n).Contains("Attack")) times.Add(Time.time);
        float[] gaps = times.Zip(times.Skip(1), (x, y) => y - x).ToArray();
        // The first gap over 1 s ends the burst. E.g. attacks at 0, 0.6, 1.2, 1.8, 2.4 then 6.4
        // give gaps .6,.6,.6,.6,4.0, FindIndex 4, burst 5. With no long gap, FindIndex is -1 and
        // burst 0 fails the range.
        int burst = Array.FindIndex(gaps, g => g > 1f) + 1;
        Assert.InRange(burst, 5, 6);
        Assert.All(gaps.Take(burst - 1), g => Assert.InRange(g, 0.55f, 0.65f));
        Assert.InRange(gaps[burst - 1], 3.55f, 4.65f);
        // Each recorded attack must cost exactly 10 health, and the health bar shows the fraction
        // of 1000 left.
        Host.Run(0.1f); Assert.Equal(1000 - 10 * times.Count, Me.mi_CurrentHealth);
        Assert.Equal(Me.mi_CurrentHealth / 1000f, UIManager.Instance.img_PlayerHealth.fillAmount, 4);
    }

    [Fact]
    public void GuardsLoopWaypointsAfterRandomDelay()
    {
        // The route is (20,4) and then back to the start at (20,0).
        AI_PatrollingScript g = Guard(20, 0, -1, V(20, 4));
        // The guard's first move has to come between 0.48 and 2.1 s, a window for its random
        // starting delay.
        Assert.InRange(When(() => g.transform.position != V(20, 0)), 0.48f, 2.1f);
        foreach (float z in new[] { 4f, 0, 4 }) Assert.True(When(() => Vector3.Distance(g.transform.position, V(20, z)) < 0.1f) >= 0);
    }

    [Fact]
    public void GuardEyeAlertsKillsIn1_5sFailResets()
    {
        // Moves the scene's AITargetShoot so that the guard's aim can be checked against a known
        // direction.
        GameObject.Find("AITargetShoot").transform.localPosition = new Vector3(1.5f, 1.5f, 0);
        // The eye sits 1 ahead of the guard at z -1.5, so it overlaps the origin at once.
        AI_PatrollingScript g = Guard(0, -1.5f, 1);
        Animator a = g.GetComponent<Animator>();
        Host.Frame(0.02f);
        Assert.True(g.MbAlert && a.GetBool("Fire"));
        Assert.Equal(new Color(1f, 0.019607844f, 0f, 0.13725491f), Tint(g._goEyeObj));
        // The player is still alive at 1.4 s and dead by 1.6 s. Meanwhile the guard must face
        // (1,0,1) normalized while staying upright, and the two distances must add up to under
        // 0.01.
        Host.Run(1.4f); Assert.False(Me.mb_IsDead);
        Assert.True(Vector3.Distance(g.transform.forward, V(1, 1).normalized) + Vector3.Distance(g.transform.up, Vector3.up) < 0.01f);
        Host.Run(0.2f);
        Assert.True(Me.mb_IsDead && StaticVariables.mGameState == e_GAME_STATE.Camera_End);
        // The alert, the Fire flag and the eye tint are all reset once the player has died.
        Assert.False(g.MbAlert || a.GetBool("Fire"));
        Assert.Equal(new Color(1f, 1f, 1f, 0.137254906f), Tint(g._goEyeObj));
    }

    [Fact]
    public void GuardFireEventShootsBulletHittingPlayer()
    {
        // The guard at z -6 has its eye at z -7, away from the player, so only the shot reaches
        // them.
        AI_PatrollingScript g = Guard(0, -6, -1);
        GameObject prefabs = Go("Prefabs", V(0, 0)), bullet = g._goBulletPrefab = Go("Bullet", V(0, 0), prefabs, false);
        // The Prefabs parent is deactivated, so the bullet and shot templates stay inactive in the
        // scene.
        prefabs.SetActive(false);
        (g._bulletShot = Go("Shot", V(0, 0), prefabs)).AddComponent<ParticleSystem>();
        bullet.AddComponent<Rigidbody>().mass = 0.01f;
        bullet.AddComponent<AI_bulletScript>().bloodEffect = g._bulletShot;
        g.BulletPosition = Go("Muzzle", V(0, 1.5f), g.gameObject);
        // SendMessage calls ShootPLAyer by name, the same way an animation event would. After a
        // second Find must see no bullet script, and the player must have received a "GetHit"
        // trigger.
        g.SendMessage("ShootPLAyer"); Host.Run(1f);
        Assert.Null(Find<AI_bulletScript>());
        Assert.Contains("GetHit", Me.m_Animator.triggers);
    }

    [Fact]
    public void LightAlertsPoliceWithin75HidesIn3s()
    {
        // Officers 70 and 80 from the light at the origin fall on either side of the 75 range
        // named in the test.
        AICharacterControl near = Cop(V(0, -70)), far = Cop(V(0, -80));
        GameObject l = Light();
        Host.Frame(0.02f);
        Assert.True(near.isPlayerDetected && !far.isPlayerDetected && !l.GetComponent<MeshCollider>().enabled);
        Assert.Equal(new Color(1f, 0, 0, 0.15f), Tint(l));
        Host.Run(3.1f); Assert.False(l.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void ShieldHidesPlayerFromEyeLightAndBlinker()
    {
        // A 2 s shield: an eye, a light and a beam that stays on for 100 s must all fail to catch
        // the player for the first second. The light's collider stays enabled and the player stays
        // alive, and the player is dead once the shield has ended by 2.5 s.
        Find<ThirdPersonUserControl>().ActivateShield(2f);
        AI_PatrollingScript g = Guard(0, -1.5f, 1);
        GameObject l = Light();
        Beam(100, 0);
        Host.Run(1f);
        Assert.False(g.MbAlert || Me.mb_IsDead || !l.GetComponent<MeshCollider>().enabled);
        Host.Run(1.5f); Assert.True(Me.mb_IsDead);
    }

    [Fact]
    public void LaserBeamStopsAtWallAndKillsPlayer()
    {
        // The wall's default unit BoxCollider spans z -3.5 to -2.5, so a laser from z -5 ends at
        // its near face, -3.5.
        GameObject wall = Go("Wall", V(0, -3), null, false), l = Go("Laser", V(0, -5));
        l.AddComponent<DrawLaser>();
        LineRenderer line = l.AddComponent<LineRenderer>();
        Host.Run(0.1f);
        Assert.True(line.GetPosition(1) == V(0, -3.5f) && !Me.mb_IsDead);
        // Once the wall is gone, the beam reaches z -0.5 within one frame and kills the player.
        wall.SetActive(false); Host.Frame(0.02f);
        Assert.True(line.GetPosition(1) == V(0, -0.5f) && Me.mb_IsDead);
    }

    [Fact]
    public void BlinkerKeepsTimesAndKillsOnlyWhenShown()
    {
        // Off for 1 s, then shown for 0.5 s: hidden and harmless at 0.9 s, shown and deadly at 1.1
        // s, hidden again at 1.6 s.
        Renderer r = Beam(0.5f, 1f);
        Host.Run(0.9f); Assert.False(r.enabled || Me.mb_IsDead);
        Host.Run(0.2f); Assert.True(r.enabled && Me.mb_IsDead);
        Host.Run(0.5f); Assert.False(r.enabled);
    }

    [Fact]
    public void LaserMovesBetweenZ0AndMinus35()
    {
        Transform t = Go("Laser", V(0, -1)).AddComponent<LaserMoveScript>().transform;
        // 32 s of sampling. The laser starts at z -1 and must reach within 0.05 of both 0 and -35
        // without passing either.
        var (lo, hi) = Track(() => t.position.z, 1600, 0.02f);
        Assert.True(hi > 0 && hi < 0.05f && lo < -35 && lo > -35.05f);
    }

    [Fact]
    public void CctvSweepsAndLogsPlayerUnlessWallBetween()
    {
        // Console.Error is captured in a StringWriter so the detector's output can be counted. It
        // is restored before the asserts run.
        TextWriter old = Console.Error, log = new StringWriter();
        Console.SetError(log);
        GameObject cam = Go("Cctv", V(0, -4), null, true);
        // Centred at z -4 and 10 long, the trigger spans z -9 to 1, covering the origin.
        cam.GetComponent<BoxCollider>().size = new Vector3(1, 1, 10);
        cam.AddComponent<DoneCCTVPlayerDetection>();
        Transform t = cam.AddComponent<CCTVRotationScript>().transform;
        // Two frames pass with a clear view before the wall at z -2 is placed between the camera
        // and the origin.
        Host.Run(0.04f);
        Go("Wall", V(0, -2), null, false);
        // Maps angles to -180..180, e.g. 350 becomes (530 % 360) - 180 = -10, so a sweep through 0
        // gives a smooth range. 200 samples at 0.5 s cover 100 s.
        var (lo, hi) = Track(() => (t.localEulerAngles.y + 180) % 360 - 180, 200, 0.5f);
        Console.SetError(old);
        // Exactly one "Laser" line means the player was logged before the wall went up and never
        // after.
        Assert.Single(log.ToString().Split('\n'), l => l == "Laser");
        Assert.True(hi > 45 && hi < 50 && lo < -30 && lo > -32.5f);
    }

    [Fact]
    public void SmallScriptsSpinFaceDestroyCullTakeAgent()
    {
        GameObject spin = Go("Spin", V(20, 0)), gone = Go("Gone", V(20, 10));
        spin.AddComponent<AutoRotationScript>().rotationVal = new Vector3(0, 90, 0);
        // The looker at (20,5) targets the spinner at (20,0), so its forward must become -z.
        Go("Look", V(20, 5)).AddComponent<LookAtReachPoint>().Target = spin.transform;
        gone.AddComponent<waitAndDestroy>().waitTime = 0.5f;
        Camera.main.gameObject.AddComponent<CameraRenderingScript>();
        AICharacterControl c = Cop(V(20, -20));
        AiPathController path = c.gameObject.AddComponent<AiPathController>();
        // UnityEngine.Object's bool conversion is false once destroyed: the object must still
        // exist at 0.4 s and be gone by 1.0 s with its 0.5 s wait.
        Host.Run(0.4f); Assert.True(gone);
        Host.Run(0.6f); Assert.False(gone);
        Assert.Equal(90f, spin.transform.localEulerAngles.y, 1);
        Assert.Equal(-1f, Find<LookAtReachPoint>().transform.forward.z, 3);
        // Layers 25 to 31 must carry these cull distances, in that order.
        Assert.Equal(new[] { 10f, 15, 20, 30, 50, 75, 100 }, Camera.main.layerCullDistances.Skip(25));
        // AiPathController's private agent field is read by reflection and must be the officer's
        // own agent.
        Assert.Same(c.agent, typeof(AiPathController).GetField("agent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(path));
    }

    [Fact]
    public void BallMovesByCameraOrWorldAndJumps()
    {
        // Turned 90° about y, the camera faces +x.
        Camera.main.transform.rotation = Quaternion.Euler(0, 90, 0);
        var balls = new Rigidbody[2];
        // The loop's increment runs after the body, so the camera is disabled only after the first
        // ball is built. The first ball moves relative to the camera and the second uses world
        // axes.
        for (int i = 0; i < 2; i++, Find<Camera>().enabled = false)
        {
            GameObject b = Go("Ball", V(i * 10, 20));
            b.AddComponent<Ball>(); b.AddComponent<BallUserControl>();
            balls[i] = b.AddComponent<Rigidbody>();
        }
        Input.SetAxis("Vertical", 1); Input.SetButtonDown("Jump");
        Host.Frame(0.02f); Input.SetButtonUp("Jump");
        Host.Run(0.5f);
        // Forward input drives the first ball along the camera's +x and the second along world +z;
        // both get the same 2 upward from the one-frame jump.
        Assert.True(balls[0].velocity == new Vector3(2.5f, 2, 0) && balls[1].velocity == new Vector3(0, 2, 2.5f));
    }
}
