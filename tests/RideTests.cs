/*
 * Plays full levels through Level.Run with commands such as "Right:10" (a key held for that many
 * frames) or "Break:Head" (a named part broken). The tests check the rider's pose and joints, the
 * wheel motors and turning, jumps, drone effects, engine sound, distance rewards, part loss and
 * the background. Each frame lasts 0.02 s, so "Right:10" drives for 0.2 s.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class RideTests : LevelTest
{
    [Fact]
    public void RiderIsPosedFromTheChosenVehicleAndStrappedToItsCar()
    {
        // German culture writes decimals with a comma, so the pose below must come out the same
        // whatever the current culture is; LevelTest.Dispose puts the old culture back.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Level level = Start(2);
        level.RunFrames(1);
        CharacterCTL rider = level.Rider;

        Assert.Equal(new Vector3(0.2f, 1.5f, 0), rider.transform.localPosition);
        Assert.Equal(-45, rider._humanPart[3].transform.localEulerAngles.z);
        Assert.Equal(-10, rider._hingePart[1].spring.targetPosition);
        Assert.False(rider._hingePart[8].useSpring);
        // Hinge limits come from Data.BreakForcePart by part index, here index 1, while the four
        // holding joints below use a fixed 5000.
        Assert.Equal(Data.BreakForcePart[1], rider._hingePart[1].breakForce);

        GameObject car = level.Func.CarC;
        Assert.Equal("Vehicle2(Clone)", car.name);
        Assert.Same(level.Root.transform, car.transform.parent);
        Assert.Same(rider.gameObject, level.Func.Human);
        Assert.Equal(new Vector3(0, 0.5f, 0), car.transform.localPosition);
        // The rider's holds on its arms and feet connect to the Rigidbody of _car[1], not of the
        // body _car[0].
        Rigidbody frame = car.GetComponent<CarCTL>()._car[1].GetComponent<Rigidbody>();
        Assert.Equal(new[] { "ArmL2", "ArmR2", "FootL", "FootR" }, rider._fixJointHolder.Select(f => f.gameObject.name));
        Assert.All(rider._fixJointHolder, f => Assert.Same(frame, f.connectedBody));
        Assert.All(rider._fixJointHolder, f => Assert.Equal(5000, f.breakForce));

        // _settingHuman(false) raises every hinge limit to 1e14 and, as the last two checks show,
        // neither adds a child to Root nor swaps the car.
        rider._settingHuman(false);
        Assert.All(rider._hingePart, h => Assert.Equal(1e14f, h.breakForce));
        Assert.Equal(2, level.Root.transform.childCount);
        Assert.Same(car, level.Func.CarC);
    }

    [Fact]
    public void KeysAndUiButtonsDriveTheWheelsAndTurnTheCar()
    {
        Level level = Start(1);
        // Ten frames of Right set both wheel sets' motors to target -1000 at force 500 and move
        // the push body toward +x.
        level.Run("Right:10");
        CarCTL.Wheel wheel = level.Car._wheel1[0];
        Rigidbody body = level.Car._rigiPush[0];
        Assert.True(body.velocity.x > 0 && body.transform.position.x > 0);
        Assert.True(wheel.Hinge.useMotor);
        Assert.Equal((-1000f, 500f), (wheel.Hinge.motor.targetVelocity, wheel.Hinge.motor.force));
        Assert.Equal(-1000f, level.Car._wheel2[0].Hinge.motor.targetVelocity);

        // Releasing the keys drops the motor force to 0, and Left flips the target to +1000 at the
        // same force.
        level.Run("None:1");
        Assert.Equal(0, wheel.Hinge.motor.force);
        level.Run("Left:1");
        Assert.Equal((1000f, 500f), (wheel.Hinge.motor.targetVelocity, wheel.Hinge.motor.force));

        // Each frame of Up changes the push body's spin by -4 and each frame of Down by +4. Two Up
        // frames give -8 and one Down frame brings it to -4. Then _rota = -1 acts like Down, so
        // two frames take it to +4, with no decay in between.
        level.Run("Up:2");
        Assert.Equal(-8, body.angularVelocity.z, 3);
        level.Run("Down:1");
        Assert.Equal(-4, body.angularVelocity.z, 3);
        level.Car._rota = -1;
        level.RunFrames(2);
        Assert.Equal(4, body.angularVelocity.z, 3);
        level.Car._rota = 0;

        // The UI button calls mirror the keys: _moveLR(true) drives left (+1000), _moveLR(false)
        // drives right (-1000), and _stopMv(false) cuts the force.
        level.Car._moveLR(true);
        level.RunFrames(1);
        Assert.Equal(1000f, wheel.Hinge.motor.targetVelocity);
        level.Car._moveLR(false);
        level.RunFrames(1);
        Assert.Equal(-1000f, wheel.Hinge.motor.targetVelocity);
        level.Car._stopMv(false);
        level.RunFrames(1);
        Assert.Equal(0, wheel.Hinge.motor.force);
    }

    [Fact]
    public void SpaceJumpsAtMostOncePerTenthOfASecond()
    {
        Level level = Start(1);
        // Space is held for 12 frames (0.24 s), then one more frame runs with no key before the
        // velocity is read.
        level.Run("Space:12");
        level.RunFrames(1);
        // Two jumps in 12 frames, each pushing 2 frames of 500 x 0.02 for 0.02 s.
        Assert.Equal(0.8f, level.Car._rigiPush[0].velocity.y, 3);
    }

    [Fact]
    public void DroneActionRunsItsEffectsAndSoundUntilReleased()
    {
        Level level = Start(2);
        // For the drone (vehicle 2), holding Space lifts it and turns on every effect together
        // with its parent object, plus the Action clip.
        level.Run("Space:5");
        CarCTL car = level.Car;
        Assert.True(car._rigiPush[0].velocity.y > 0);
        Assert.All(car.effect, e => Assert.True(e.isPlaying && e.transform.parent.gameObject.activeSelf));
        Assert.Equal("Action", car._audioSource.clip.name);
        Assert.True(car._audioSource.isPlaying);

        // Two frames without keys stop and hide the effects, stop the audio and clear its clip;
        // driving afterwards switches to the Drive clip.
        level.Run("None:2");
        Assert.All(car.effect, e => Assert.False(e.isPlaying || e.transform.parent.gameObject.activeSelf));
        Assert.False(car._audioSource.isPlaying);
        Assert.Null(car._audioSource.clip);

        level.Run("Right:3");
        Assert.True(car._audioSource.isPlaying);
        Assert.Equal("Drive", car._audioSource.clip.name);
    }

    [Fact]
    public void EngineSoundRisesWhileDrivingAndFallsToIdle()
    {
        Level level = Start(1);
        // Thirty frames (0.6 s) of driving bring the pitch to 1.2. Forty-five idle frames take it
        // down to 0.75, and 50 more switch to the Idle clip at pitch 1.
        level.Run("Right:30");
        AudioSource audio = level.Car._audioSource;
        Assert.Equal(1.2f, audio.pitch, 3);
        Assert.Equal("Drive", audio.clip.name);
        Assert.True(audio.isPlaying);

        level.Run("None:45");
        Assert.Equal(0.75f, audio.pitch, 3);
        level.Run("None:50");
        Assert.Equal("Idle", audio.clip.name);
        Assert.Equal(1, audio.pitch);

        // This second level in the same test is also recorded by Start for disposal. Setting
        // Func.Sound = 0 mutes the sound manager's source, and the car then neither plays nor
        // loads a clip while driving.
        Level silent = Start(1);
        silent.Func.Sound = 0;
        silent.Run("Right:10");
        Assert.True(silent.Sound._SoundSource.mute);
        Assert.False(silent.Car._audioSource.isPlaying);
        Assert.Null(silent.Car._audioSource.clip);
    }

    [Fact]
    public void DrivingAddsDistanceAndPaysEachRewardOnce()
    {
        Level level = Start(1);
        // Vehicle 1's stored total starts at 99990 and must end as 99990 plus the S driven in this
        // level, checked to one decimal.
        level.Func._SetSAllVehicle(1, 99990);
        level.Run("Right:150");
        Assert.True(level.Func.S > 100);
        Assert.Equal(99990 + level.Func.S, level.Func._GetSAllVehicle(1), 1);

        // Rewards appear as popups under _pnlSelect's parent. After the drive there are three
        // children: the vehicle reward, whose label joins the text and the vehicle name with no
        // space, and another that shows 10.
        Assert.Equal(510, level.Func.Coin);
        Assert.Equal("510", level.GamePlay._txtCoin.text);
        Transform popups = level.GamePlay._pnlSelect.transform.parent;
        Assert.Equal(3, popups.childCount);
        Transform vehicleReward = popups.GetChild(1);
        Assert.Equal("Driver with 1000 KMJeep", vehicleReward.GetChild(0).GetComponent<UILabel>().text);
        Assert.True(vehicleReward.GetChild(2 + 7).gameObject.activeSelf);
        Assert.Equal("10", popups.GetChild(2).GetChild(1).GetComponent<UILabel>().text);

        // Twenty more idle frames leave the coins and the popup count unchanged, so each reward is
        // paid only once.
        level.Run("None:20");
        Assert.Equal(510, level.Func.Coin);
        Assert.Equal(3, popups.childCount);
    }

    [Fact]
    public void LosingTheHeadTakesControlAndStopsTheDriving()
    {
        Level level = Start(1);
        level.RunFrames(1);
        // The head breaks after the first frame. The ten frames of Right that follow must add no
        // distance and leave the wheel motors off.
        level.Run("Break:Head");
        level.Run("Right:10");
        CharacterCTL rider = level.Rider;

        Assert.False(rider._canControl());
        // Null hinge entries are skipped, each remaining hinge must have its spring off, and every
        // hold must compare equal to null.
        Assert.All(rider._hingePart.Where(h => h != null), h => Assert.False(h.useSpring));
        Assert.All(rider._fixJointHolder, f => Assert.True(f == null));
        Assert.True(level.GamePlay._pnlLose.activeSelf);
        Assert.False(level.Car._wheel1[0].Hinge.useMotor);
        Assert.Equal(0, level.Func.S);
    }

    [Fact]
    public void BrokenLimbGoesWithItsLowerParts()
    {
        Level level = Start(1);
        level.RunFrames(1);
        level.Run("Break:LegL");
        // Losing the left leg unparents humanPart[7] and leaves 75 % safety. That matches 9 of 12
        // on the same scale where one snapped arm in TrapTests leaves 10 of 12. Control and all
        // four holds remain.
        CharacterCTL rider = level.Rider;

        Assert.Null(rider._humanPart[7].transform.parent);
        Assert.Equal(75, rider.percentSafety());
        Assert.True(rider._canControl());
        Assert.Equal(4, rider._fixJointHolder.Count(f => f != null));
    }

    [Fact]
    public void BackgroundOfTheLevelFollowsTheCarWithinItsBand()
    {
        // With background 1, the background's local y is 50 times the car body's world y, capped
        // at 50, and only _BG[1] is shown.
        Level level = Start(1, 1);
        level.Run("Space:3");
        Transform body = level.Car._car[0].transform;
        Assert.True(body.position.y > 0);
        Assert.Equal(50 * body.position.y, level.Background.transform.localPosition.y, 3);
        Assert.Equal(new[] { false, true }, level.Background._BG.Select(b => b.activeSelf));
        // A body at y = 2 would give 100, but the background stops at 50; at y = 0.5 it follows
        // again with 25.
        body.position = new Vector3(0, 2, 0);
        level.RunFrames(1);
        Assert.Equal(50, level.Background.transform.localPosition.y);
        body.position = new Vector3(0, 0.5f, 0);
        level.RunFrames(1);
        Assert.Equal(50 * body.position.y, level.Background.transform.localPosition.y, 3);

        // Background -1 shows none of the _BG objects.
        Level none = Start(1, -1);
        none.RunFrames(2);
        Assert.All(none.Background._BG, b => Assert.False(b.activeSelf));
    }
}
