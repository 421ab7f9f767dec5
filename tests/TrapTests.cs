/*
 * Drives the trap behaviours frame by frame. Collisions and trigger contacts are delivered by hand
 * with SendMessage, and joints are broken by setting a limit of 0, which the physics step turns
 * into OnJointBreak one frame later. Most tests build bare objects with Make; those needing a
 * rider, car or sound manager start a full Level and run one frame first. Each frame is 0.02 s, so
 * a 0.1 s delay is five frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrapTests : LevelTest
{
    /// <summary>Put on an arrow template: lists every copy as it wakes.</summary>
    class Spawned : MonoBehaviour
    {
        public static readonly List<GameObject> All = new List<GameObject>();
        void Awake() { All.Add(gameObject); }
    }

    /// <summary>
    /// Builds what a host would pass to OnCollisionEnter: the other object and a relative velocity
    /// in x and y.
    /// </summary>
    static Collision Hit(GameObject other, float x = 0, float y = 0)
    {
        return new Collision { gameObject = other, relativeVelocity = new Vector3(x, y, 0) };
    }

    /// <summary>
    /// A ball with no parent is recorded by Make, while one under a parent goes with that parent.
    /// The Rigidbody starts kinematic so the physics step does not move it.
    /// </summary>
    Ball MakeBall(GameObject parent = null)
    {
        GameObject gb = parent == null ? Make("Ball") : new GameObject("Ball");
        gb.transform.SetParent(parent?.transform);
        gb.AddComponent<Rigidbody>().isKinematic = true;
        return gb.AddComponent<Ball>();
    }

    [Fact]
    public void BallSnapsTheHumanPartItHitsAndBursts()
    {
        Level level = Start(1);
        Ball ball = MakeBall();
        Ball quiet = MakeBall();
        quiet._useBoom = false;
        level.RunFrames(1);
        GameObject arm = level.Rider._humanPart[3];

        // A hit from the car body bursts nothing. A hit on a rider part sets that part's hinge
        // limit to 0 and adds a BoomEF copy under the ball.
        ball.gameObject.SendMessage("OnCollisionEnter", Hit(level.Car._car[0]));
        Assert.Equal(0, ball.transform.childCount);
        ball.gameObject.SendMessage("OnCollisionEnter", Hit(arm));
        Assert.Equal(0, arm.GetComponent<HingeJoint>().breakForce);
        Assert.Equal("BoomEF(Clone)", ball.transform.GetChild(0).gameObject.name);
        // The next physics step breaks the zero-limit joint, so the arm leaves its parent and
        // safety drops to 10 of 12. Nine frames later the ball itself is gone and compares equal
        // to null.
        level.RunFrames(1);
        Assert.Null(arm.transform.parent);
        Assert.Equal(10f / 12 * 100, level.Rider.percentSafety(), 3);
        level.RunFrames(9);
        Assert.True(ball == null);

        // With _useBoom off, the ball is still there 20 frames after hitting humanPart[2], and the
        // rider has lost control.
        quiet.gameObject.SendMessage("OnCollisionEnter", Hit(level.Rider._humanPart[2]));
        level.RunFrames(20);
        Assert.True(quiet != null);
        Assert.False(level.Rider._canControl());

        // With _useSpeed, speed 5 and a non-kinematic body, the ball rolls toward +x within three
        // frames.
        Ball rolling = MakeBall();
        rolling._useSpeed = true;
        rolling.speed = 5;
        rolling.GetComponent<Rigidbody>().isKinematic = false;
        level.RunFrames(3);
        Assert.True(rolling.GetComponent<Rigidbody>().velocity.x > 0 && rolling.transform.position.x > 0);
    }

    [Fact]
    public void BallDownReleasesLaneByLaneThenOneByOne()
    {
        GameObject box = Make("BallDown");
        BallDown drop = box.AddComponent<BallDown>();
        // The array starts with three empty slots, and the first frame fills it; the child balls
        // are numbered 5, 1 and 9 in child order.
        drop._ball = new Ball[3];
        foreach (int number in new[] { 5, 1, 9 })
        {
            MakeBall(box).numBall = number;
        }
        drop.TimeSpeed = 0.1f;
        drop.TimeDisappear = 0.3f;
        drop._acTiveObj = Make("Shown");
        drop._acTiveObj.SetActive(false);
        drop._hideOBj = Make("Hidden");
        Frames(1);
        // A ball counts as falling once BallDown has made its body non-kinematic.
        bool[] Falling() => drop._ball.Select(b => !b.GetComponent<Rigidbody>().isKinematic).ToArray();

        // A Car-tagged collider starts the drop and shows _acTiveObj at once. Without _useLoop,
        // one ball falls per 5 frames (TimeSpeed 0.1 s): index 1 first, then 0, then 2, which is
        // rising numBall when the array keeps child order.
        box.SendMessage("OnTriggerEnter", Make("Car", "Car").AddComponent<Collider>());
        Assert.True(drop._acTiveObj.activeSelf);
        Frames(5);
        Assert.Equal(new[] { false, true, false }, Falling());
        Frames(5);
        Assert.Equal(new[] { true, true, false }, Falling());
        Frames(5);
        Assert.Equal(new[] { true, true, true }, Falling());
        Assert.False(drop._hideOBj.activeSelf);

        // The balls are made kinematic again so the _useLoop run starts from rest; that run
        // releases them by array index, 0 then 1.
        foreach (Ball ball in drop._ball)
        {
            ball.GetComponent<Rigidbody>().isKinematic = true;
        }
        drop._useLoop = true;
        box.SendMessage("OnTriggerEnter", Make("Car", "Car").AddComponent<Collider>());
        Frames(5);
        Assert.Equal(new[] { true, false, false }, Falling());
        Frames(5);
        Assert.Equal(new[] { true, true, false }, Falling());

        // A collider tagged Gai entering the box has its own object destroyed within one frame.
        GameObject gai = Make("Gai", "Gai");
        box.SendMessage("OnTriggerEnter", gai.AddComponent<Collider>());
        Frames(1);
        Assert.True(gai == null);
    }

    [Fact]
    public void BlancingPushesOneSideUpAndTheOtherDown()
    {
        // With a Func in the scene, two frames of Blancing move the left body up and the right
        // body down at the same speed.
        Make("Func").AddComponent<Func>();
        Blancing blancing = Make("Blancing").AddComponent<Blancing>();
        blancing._1 = Make("Left").AddComponent<Rigidbody>();
        blancing._2 = Make("Right").AddComponent<Rigidbody>();
        Frames(2);
        Assert.True(blancing._1.velocity.y > 0);
        Assert.Equal(-blancing._1.velocity.y, blancing._2.velocity.y);
    }

    [Fact]
    public void CrossBowAimsAtTheHumanAndReloadsBeforeTheNextArrow()
    {
        Make("Func").AddComponent<Func>();
        CrossBow bow = Make("Bow").AddComponent<CrossBow>();
        bow._arrow = Make("Arrow");
        bow._arrow.SetActive(false);
        bow._arrow.AddComponent<Rigidbody>();
        bow._arrow.AddComponent<Spawned>();
        // The box fires the crossbow 0.1 s after the human stays inside it and then reloads for
        // 0.3 s. The human stands at (3, 4) and the bow at the origin.
        BoxCross box = Make("Box").AddComponent<BoxCross>();
        box._cros = bow;
        box.timeDelayForShot = 0.1f;
        box.TimeReloadArrow = 0.3f;
        GameObject human = Make("Human", "Human");
        human.transform.position = new Vector3(3, 4, 0);
        Collider stay = human.AddComponent<Collider>();
        Spawned.All.Clear();

        // OnTriggerStay is sent once per frame. No arrow appears in the first four frames; one
        // appears from the fifth (0.1 s) through the twentieth.
        for (int i = 0; i < 20; i++)
        {
            box.gameObject.SendMessage("OnTriggerStay", stay);
            Frames(1);
            Assert.Equal(i < 4 ? 0 : 1, Spawned.All.Count);
        }
        // Aiming at (3, 4) from the origin gives the direction (0.6, 0.8): the bow's right axis
        // has x 0.6, and the arrow's upward velocity is 0.8 of _speedArrow.
        Assert.Equal(0.6f, bow.transform.right.x, 3);
        Assert.Equal(0.8f, Spawned.All[0].GetComponent<Rigidbody>().velocity.y / bow._speedArrow, 3);
        // Ten more frames of stay bring exactly one more arrow, after the reload.
        for (int i = 0; i < 10; i++)
        {
            box.gameObject.SendMessage("OnTriggerStay", stay);
            Frames(1);
        }
        Assert.Equal(2, Spawned.All.Count);
        Spawned.All.ForEach(UnityEngine.Object.Destroy);
    }

    [Fact]
    public void TrapDropsTheEnterPistonOnlyForCarsAndHumans()
    {
        TrapPiston piston = Make("Piston").AddComponent<TrapPiston>();
        piston._useEnterDown = true;
        (piston.Min, piston.Max, piston._speed) = (1, 2, 5);
        Trap trap = Make("Trap").AddComponent<Trap>();
        trap._trap = piston;

        // An untagged collider does not start the piston: _xuong stays false and the y scale stays
        // 1.
        trap.gameObject.SendMessage("OnTriggerEnter", Make("Wall").AddComponent<Collider>());
        Frames(5);
        Assert.False(piston._xuong);
        Assert.Equal(1, piston.transform.localScale.y);

        // A Human-tagged collider sets _xuong at once. Within 15 frames the y scale reaches Max 2,
        // allowing up to 0.1 over, which is _speed 5 times one 0.02 s frame, and then holds.
        trap.gameObject.SendMessage("OnTriggerEnter", Make("Human", "Human").AddComponent<Collider>());
        Assert.True(piston._xuong);
        Frames(15);
        float top = piston.transform.localScale.y;
        Assert.InRange(top, 2, 2.1f);
        Frames(5);
        Assert.Equal(top, piston.transform.localScale.y);
    }

    [Fact]
    public void CyclingPistonShrinksWaitsAndGrowsAgain()
    {
        TrapPiston piston = Make("Piston").AddComponent<TrapPiston>();
        (piston.Min, piston.Max, piston._speed, piston._timeDelay) = (1, 2, 5, 0.1f);
        piston.transform.localScale = new Vector3(1, 2, 1);
        List<float> scale = Track(30, () => piston.transform.localScale.y);

        // The piston starts at Max and waits _timeDelay (5 frames) before shrinking. At the bottom
        // it waits 5 frames again, then grows by more than 0.1 within three frames. Only the y
        // scale changes.
        Assert.Equal(2, scale[4]);
        int bottom = scale.FindIndex(y => y <= piston.Min);
        Assert.Equal(scale[bottom], scale[bottom + 5]);
        Assert.True(scale[bottom + 8] > scale[bottom] + 0.1f);
        Assert.Equal(1, piston.transform.localScale.z);
    }

    /// <summary>
    /// Runs one frame before each reading, so entry i is the value after i + 1 frames.
    /// </summary>
    static List<T> Track<T>(int frames, System.Func<T> value)
    {
        List<T> values = new List<T>();
        for (int i = 0; i < frames; i++)
        {
            Frames(1);
            values.Add(value());
        }
        return values;
    }

    TrapMoveLoop MakeSaw()
    {
        // Each saw starts at (0.2, 0.2) with _speed 50 and a 0.1 s pause at each end.
        TrapMoveLoop trap = Make("Saw").AddComponent<TrapMoveLoop>();
        trap.gameObject.AddComponent<Rigidbody>();
        trap.transform.localPosition = new Vector3(0.2f, 0.2f, 0);
        (trap._speed, trap._timedelay) = (50, 0.1f);
        return trap;
    }

    [Fact]
    public void TrapMoveLoopMovesBetweenItsEndsWithPausesAndTurns()
    {
        TrapMoveLoop upDown = MakeSaw();
        TrapMoveLoop sideways = MakeSaw();
        (sideways._useMoveLoop, sideways._useMoveX, sideways._useRotate, sideways._speedRotate) = (false, true, true, 90);
        // The vertical saw pauses 5 frames at 0.2, goes down to 0 or below, pauses 5 frames, then
        // climbs back to about 0.2; its x never changes.
        var moves = Track(40, () => (upDown.transform.localPosition.y, sideways.transform.localPosition.x));
        List<float> ys = moves.Select(m => m.Item1).ToList();

        Assert.Equal(0.2f, ys[4]);
        int bottom = ys.FindIndex(y => y <= 0);
        Assert.Equal(ys[bottom], ys[bottom + 5]);
        Assert.True(ys[bottom + 8] > ys[bottom] + 0.02f);
        Assert.InRange(ys.Skip(bottom).Max(), 0.199f, 0.201f);
        Assert.Equal(0.2f, upDown.transform.localPosition.x);

        // With _useMoveX, the other saw runs the same sequence along x even with _useMoveLoop off,
        // and leaves y alone. Turning at 90 degrees per second for 40 frames (0.8 s) gives 72
        // degrees.
        Assert.Equal(ys, moves.Select(m => m.Item2));
        Assert.Equal(0.2f, sideways.transform.localPosition.y);
        Assert.Equal(72, sideways.transform.localEulerAngles.z, 3);
    }

    [Fact]
    public void SpinningSawLoopsItsSoundOnHitsMutedAsTheCar()
    {
        Level level = Start(1);
        level.RunFrames(1);
        TrapMoveLoop saw = MakeSaw();
        (saw._useMoveLoop, saw._useRotate, saw._useSound) = (false, true, true);

        // A hit from an object that is neither car nor rider adds no AudioSource. A hit from the
        // car body adds one that loops the manager's _soundCuaMay clip.
        saw.gameObject.SendMessage("OnCollisionEnter", Hit(Make("Wall")));
        Assert.Null(saw.GetComponent<AudioSource>());
        saw.gameObject.SendMessage("OnCollisionEnter", Hit(level.Car._car[0]));
        AudioSource sound = saw.GetComponent<AudioSource>();
        Assert.True(sound.loop && sound.isPlaying && !sound.mute);
        Assert.Same(level.Sound._soundCuaMay, sound.clip);

        // The saw copies the mute setting of the car's audio. With that muted and the saw stopped,
        // a hit from a rider part starts the loop again, muted.
        level.Car._audioSource.mute = true;
        sound.Stop();
        saw.gameObject.SendMessage("OnCollisionEnter", Hit(level.Rider._humanPart[2]));
        Assert.True(sound.isPlaying && sound.mute);
    }

    [Fact]
    public void CarBodyPlaysHitSoundsForHardAndSoftHitsOnly()
    {
        Level level = Start(1);
        level.RunFrames(1);
        GameObject body = level.Car._car[0];
        GameObject wall = Make("Wall");
        // Seven hits in one frame give two sounds. Of the four wall hits (speeds 3, 2 downward,
        // 2.5 and 1), two make a hard CarHit and then a soft CarHitLow; hits from the body itself,
        // a wheel and a rider part make none.
        foreach (Collision hit in new[] { Hit(wall, 3), Hit(wall, 0, -2), Hit(wall, 2.5f), Hit(wall, 1), Hit(body, 3),
            Hit(level.Car._wheel1[0].Hinge.gameObject, 3), Hit(level.Rider._humanPart[0], 3) })
        {
            body.SendMessage("OnCollisionEnter", hit);
        }
        Assert.Equal(new[] { "CarHit", "CarHitLow" }, level.Sound._SoundSource.playedOneShots.Select(c => c.name));
    }

    [Fact]
    public void BreakOnAHoldingPartReleasesItFromTheCarAndTheLastHoldTakesControl()
    {
        Level level = Start(1);
        level.RunFrames(1);
        // Breaking ArmL2 unparents humanPart[4] but keeps its FixedJoint and leaves _isRemove
        // false. The first hold in _fixJointHolder is now on Spine1, control remains and a single
        // Splat plays.
        level.Run("Break:ArmL2");
        CharacterCTL rider = level.Rider;

        GameObject arm = rider._humanPart[4];
        Assert.Null(arm.transform.parent);
        Assert.False(arm.GetComponent<CheckBreak>()._isRemove);
        Assert.True(arm.GetComponent<FixedJoint>() != null);
        Assert.Equal(new[] { "Spine1", "ArmR2", "FootL", "FootR" }, rider._fixJointHolder.Where(f => f != null).Select(f => f.gameObject.name));
        Assert.True(rider._canControl());
        Assert.Equal("Splat", level.Sound._SoundSource.playedOneShots.Single().name);

        // Setting every remaining hold's limit to 0 lets the next physics step break them all;
        // with the last hold gone, the rider loses control and the lose panel shows.
        foreach (FixedJoint hold in rider._fixJointHolder.Where(f => f != null))
        {
            hold.breakForce = 0;
        }
        level.RunFrames(1);
        Assert.False(rider._canControl());
        Assert.True(level.GamePlay._pnlLose.activeSelf);
    }
}
