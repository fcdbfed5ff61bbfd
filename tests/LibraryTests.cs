/*
 * Tests the library code: dialog lookup by language, state machines and stacks of them, Stim range
 * checks, bullet hits, waypoint path searches, and helpers for angles, chance, a chase camera and
 * input. Most tests build their own GameObjects and drive behaviours with Host.Frame, which runs
 * Start for behaviours not yet started and then FixedUpdate and Update. Objects are destroyed at
 * the end so that later tests do not meet them in the scene.
 */
using System.Collections.Generic;
using Unity.Custom.AI.Perception;
using Unity.Custom.Dialog;
using Unity.Custom.FSM;
using Unity.Custom.General;
using Unity.Custom.WayPoints;
using UnityEngine;
using Xunit;

public class DialogTests
{
    [Fact]
    public void DialogsAreReadInTheChosenLanguageAndAMissingOneIsAnError()
    {
        DialogManager manager = new DialogManager();
        // The XML is passed as text; each Dialog gives its Text and Audio one element per
        // language.
        manager.LoadXmlFromResources("<Dialogs><Dialog ID=\"hi\"><Text><En>Hello</En><Fr>Bonjour</Fr></Text>"
            + "<Audio><En>hello.wav</En><Fr>bonjour.wav</Fr></Audio></Dialog></Dialogs>");
        Assert.Equal("Hello", manager.GetDialogByID("hi").Text);
        // Language 1 picks the Fr elements; it is static, so it is set back to 0 before the
        // assertions, and the values read in between are French.
        Dialog.Language = 1;
        string text = manager.GetDialogByID("hi").Text, audio = manager.GetDialogByID("hi").Audio;
        Dialog.Language = 0;
        Assert.Equal("Bonjour", text);
        Assert.Equal("bonjour.wav", audio);
        // An unknown ID gives an error text rather than null.
        Assert.Equal("ERROR:Dialog Not Found In DialogManager", manager.GetDialogByID("bye").Text);
    }
}

public class FsmTests
{
    /// <summary>
    /// Logs each callback with its state's ID, so the tests can check the order of calls.
    /// </summary>
    class LogState : FSMState
    {
        readonly List<string> log;

        public LogState(string id, List<string> log) : base(id, null)
        {
            this.log = log;
        }

        public override void onEnter() { log.Add(ID + " enter"); }
        public override void onExit() { log.Add(ID + " exit"); }
        public override void onUpdate() { log.Add(ID + " update"); }
        public override void onSuspend() { log.Add(ID + " suspend"); }
        public override void onResume() { log.Add(ID + " resume"); }
    }

    /// <summary>
    /// A transition whose validity the test switches through Valid.
    /// </summary>
    class FlagTransition : FSMTransition
    {
        public bool Valid;

        public FlagTransition(FSMState next) : base(next, null)
        {
        }

        public override bool isValid()
        {
            return Valid;
        }
    }

    /// <summary>
    /// Builds a manager holding one logging state without starting it; the stack test shows that
    /// adding it to an FSMStack enters that state.
    /// </summary>
    static FSMManager Machine(string id, List<string> log)
    {
        FSMManager manager = new FSMManager();
        manager.AddState(new LogState(id, log));
        return manager;
    }

    [Fact]
    public void UpdateMovesToTheNextStateOnlyWhenTheTransitionIsValid()
    {
        List<string> log = new List<string>();
        LogState a = new LogState("a", log), b = new LogState("b", log);
        FlagTransition transition = new FlagTransition(b);
        a.AddTransition(transition);
        FSMManager manager = new FSMManager();
        manager.StartMachine(a);
        manager.Update();
        transition.Valid = true;
        // The first Update, with the transition invalid, logs only "a update"; this one moves to b
        // and logs no update for a or b, so a valid transition takes the place of that call's
        // onUpdate.
        manager.Update();
        Assert.Same(b, manager.CurrentState);
        Assert.Equal(new[] { "a enter", "a update", "a exit", "b enter" }, log);
    }

    [Fact]
    public void AStackSuspendsTheManagerBelowAndResumesItWhenTheTopIsRemoved()
    {
        List<string> log = new List<string>();
        FSMStack stack = new FSMStack();
        FSMManager first = Machine("a", log);
        stack.AddManager(first, "a");
        stack.AddManager(Machine("b", log), "b");
        stack.RemoveManager();
        Assert.Same(first, stack.GetTopManager());
        // Adding b suspends a before entering b; removing b exits it before a resumes.
        Assert.Equal(new[] { "a enter", "a suspend", "b enter", "b exit", "a resume" }, log);
    }
}

public class PerceptionTests
{
    [Fact]
    public void AStimReachesAnAgentInRangeAndACopyDiffersOnlyOnceMoved()
    {
        Stim stim = new Stim(default(StimType), Vector3.zero, null, 1f, default(AgentType), false, 1f, 0);
        AgentRegistration agent = new AgentRegistration { PerceptionRadius = 2f, AgentReference = new GameObject() };
        agent.AgentReference.transform.position = new Vector3(2.5f, 0f, 0f);
        // At 2.5 from the origin the agent lies beyond its PerceptionRadius of 2 yet counts as in
        // range, while at 3.5 it does not, so the reach is more than the agent's radius alone.
        Assert.True(stim.IsWithinRange(agent));
        agent.AgentReference.transform.position = new Vector3(0f, 0f, 3.5f);
        Assert.False(stim.IsWithinRange(agent));
        Object.Destroy(agent.AgentReference);
        Stim copy = new Stim(stim);
        // An identical copy gives false, so the check needs the position to differ as well as the
        // rest to match.
        Assert.False(stim.OnlyPositionIsDifferant(copy));
        copy.Position = new Vector3(1f, 2f, 3f);
        Assert.True(stim.OnlyPositionIsDifferant(copy));
    }
}

public class BulletManagerTests
{
    class Target : ShootableComponent
    {
        public float Damage;
        public object Source;

        public override void OnHit(float damage, object source)
        {
            Damage = damage;
            Source = source;
        }
    }

    static GameObject Solid(float z)
    {
        GameObject solid = new GameObject();
        solid.AddComponent<Collider>();
        // The origin and the solids share the height 1000, so the shot along +z meets the target
        // at z 10, and the wall at z 5 lies between them.
        solid.transform.position = new Vector3(0f, 1000f, z);
        return solid;
    }

    [Fact]
    public void ABulletHitsTheShootableAndAColliderInBetweenBlocksTheShot()
    {
        Vector3 origin = new Vector3(0f, 1000f, 0f);
        GameObject target = Solid(10f);
        Target shootable = target.AddComponent<Target>();
        BulletManager.FireBullet(origin, new Vector3(0f, 0f, 1f), 100f, 5f, "gun");
        // The fourth and fifth arguments of FireBullet reach OnHit as the damage and the source.
        Assert.Equal(5f, shootable.Damage);
        Assert.Equal("gun", shootable.Source);
        Assert.True(BulletManager.HasClearShot(origin, target, 100f));
        GameObject wall = Solid(5f);
        Assert.False(BulletManager.HasClearShot(origin, target, 100f));
        Object.Destroy(wall);
        Object.Destroy(target);
    }
}

public class WayPointTests
{
    /// <summary>
    /// Links run one way, from this point to those given.
    /// </summary>
    static WayPoint Point(float x, float z, params WayPoint[] links)
    {
        WayPoint point = new GameObject().AddComponent<WayPoint>();
        point.transform.position = new Vector3(x, 0f, z);
        point.WayPointsList.AddRange(links);
        return point;
    }

    /// <summary>
    /// The search advances one step per Update; PathFound also turns true when no path exists,
    /// leaving ThePath null.
    /// </summary>
    static Path Search(PathFinder finder, WayPoint start, WayPoint target)
    {
        finder.StartSearch(start, target);
        while (!finder.PathFound)
        {
            finder.Update();
        }
        return finder.ThePath;
    }

    [Fact]
    public void TheCheapestPathAvoidsExceptionsAndNoPathIsNull()
    {
        WayPoint target = Point(10f, 0f), alone = Point(50f, 50f);
        WayPoint shortWay = Point(5f, 0f, target), longWay = Point(0f, 20f, target);
        WayPoint start = Point(0f, 0f, longWay, shortWay);
        PathFinder finder = new PathFinder();
        // Via shortWay the path costs 5 + 5 = 10; via longWay it costs 20 + √500 ≈ 42.4. Start
        // lists longWay first, so the choice follows cost, not link order.
        Assert.Equal(new[] { start, shortWay, target }, Search(finder, start, target).WayPoints);
        // The exception list stays on the finder, so it also applies to the later search.
        finder.ExceptionList.Add(shortWay);
        Assert.Equal(new[] { start, longWay, target }, Search(finder, start, target).WayPoints);
        // Nothing links to alone, so there is no path to it.
        Assert.Null(Search(finder, start, alone));
        foreach (WayPoint point in new[] { target, alone, shortWay, longWay, start })
        {
            Object.Destroy(point.gameObject);
        }
    }

    [Fact]
    public void TwoSearchesUpdatedInTurnsEachReachTheirOwnTarget()
    {
        WayPoint left = Point(-10f, 0f), right = Point(10f, 0f);
        WayPoint start = Point(0f, 0f, left, right);
        PathFinder toLeft = new PathFinder(), toRight = new PathFinder();
        toLeft.StartSearch(start, left);
        toRight.StartSearch(start, right);
        // Updating the two finders in turns shows that each keeps its own search state.
        while (!toLeft.PathFound || !toRight.PathFound)
        {
            toLeft.Update();
            toRight.Update();
        }
        Assert.Equal(new[] { start, left }, toLeft.ThePath.WayPoints);
        Assert.Equal(new[] { start, right }, toRight.ThePath.WayPoints);
        foreach (WayPoint point in new[] { left, right, start })
        {
            Object.Destroy(point.gameObject);
        }
    }

    [Fact]
    public void RemoveLinkDropsItsLinksInAFrame()
    {
        WayPoint linked = Point(0f, 0f), point = Point(1f, 0f, linked);
        point.gameObject.AddComponent<RemoveLink>().RemoveLinks.Add(linked);
        // One frame runs RemoveLink's Start and Update, and the link is gone by the end of it.
        Host.Frame(0.02f);
        Assert.Empty(point.WayPointsList);
        Object.Destroy(point.gameObject);
        Object.Destroy(linked.gameObject);
    }
}

public class GeneralTests
{
    [Fact]
    public void TheFieldOfViewWrapsRoundZero()
    {
        // 350 and 10 are 20 degrees apart across zero, inside 45; 350 and 180 are 170 degrees
        // apart, outside it.
        Assert.True(Helper.IsWithinFieldOfView(350f, 10f, 45f));
        Assert.False(Helper.IsWithinFieldOfView(350f, 180f, 45f));
    }

    [Fact]
    public void WrappingAnAngleKeepsItsDirection()
    {
        // 1.5π less 2π gives −π/2, and −1.5π plus 2π gives π/2; both are checked to 4 decimals.
        Assert.Equal(-Mathf.PI / 2, Helper.WrapRadians(Mathf.PI * 1.5f), 4);
        Assert.Equal(Mathf.PI / 2, Helper.WrapRadians(-Mathf.PI * 1.5f), 4);
    }

    [Fact]
    public void AHalfChanceIsSometimesTrueAndSometimesFalse()
    {
        List<bool> draws = new List<bool>();
        // All 200 draws coming out alike has a chance of 2 × 0.5^200, so a failure almost surely
        // means the chance is not a half.
        for (int i = 0; i < 200; i++)
        {
            draws.Add(Helper.PercentageChance(50));
        }
        Assert.Contains(true, draws);
        Assert.Contains(false, draws);
    }

    [Fact]
    public void AChaseCameraMovesToItsDestinationAndStops()
    {
        ChaseCamera camera = new GameObject().AddComponent<ChaseCamera>();
        camera.Destination = new GameObject();
        camera.Destination.transform.position = new Vector3(10f, 0f, 0f);
        camera.Speed = 100f;
        camera.StopDistance = 1f;
        // The first frame runs Start and Update and moves Speed × 0.02 = 2 towards x 10, so the
        // camera moves at a fixed speed, not by a fraction of the distance.
        Host.Frame(0.02f);
        Assert.Equal(2f, camera.transform.position.x, 3);
        for (int i = 0; i < 5; i++)
        {
            Host.Frame(0.02f);
        }
        // Steps of 2 bring it within StopDistance 1 of x 10 before the five frames run out.
        Assert.True(camera.ReachedDestination);
        Object.Destroy(camera.Destination);
        Object.Destroy(camera.gameObject);
    }

    [Fact]
    public void InputIsClampedOnDesktopAndHasADeadZoneOnMobile()
    {
        MultipleInputManager desktop = new GameObject().AddComponent<MultipleInputManager>();
        Host.Frame(0.02f);
        // Set after the frame because Host.Frame clears axes at its end; the value 3 is read back
        // clamped to 1.
        Host.Axis("Horizontal", 3f);
        Assert.Equal(1f, desktop.GetAxis("Horizontal"));
        MultipleInputManager mobile = new GameObject().AddComponent<MultipleInputManager>();
        mobile.MoveStick = mobile.gameObject.AddComponent<Joystick>();
        // Touch support is on only during the frame in which the mobile manager starts, and the
        // manager still reads the stick after the flag is reset.
        Input.touchSupported = true;
        Host.Frame(0.02f);
        Input.touchSupported = false;
        mobile.MoveStick.position = new Vector2(0.2f, 0.5f);
        // 0.2 falls in the dead zone and reads 0, while 0.5 passes unchanged.
        Assert.Equal(0f, mobile.GetAxis("Horizontal"));
        Assert.Equal(0.5f, mobile.GetAxis("Vertical"));
        Object.Destroy(mobile.gameObject);
        Object.Destroy(desktop.gameObject);
    }
}
