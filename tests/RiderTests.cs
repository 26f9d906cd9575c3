/*
 * Each test gets a race started in the constructor, with the rider's biker_logic_mecanim and
 * Animator taken from the spawned bike's Rider child. Tests set input axes or buttons, or move the
 * bike directly, advance the scene in 0.05 s frames, and then read animator parameters, IK goals,
 * layer weights and look-at points. The bike itself is checked through the static
 * bicycle_code.bikeSpeed and isReverseOn and through controlHub. These statics carry no value over
 * between tests because the base class clears them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rider's animation and the bike under it, on the bike the race spawns.</summary>
public class RiderTests : SceneTest
{
    /// <summary>
    /// These are assigned in the constructor. xUnit builds a new instance for each test, so every
    /// test rides its own freshly loaded race.
    /// </summary>
    private readonly biker_logic_mecanim rider;
    private readonly Animator animator;

    public RiderTests()
    {
        StartRace();
        rider = Bike.transform.Find("Rider").GetComponent<biker_logic_mecanim>();
        animator = rider.GetComponent<Animator>();
    }

    [Fact]
    public void LeanAndPedallingFollowTheInputAtTheirRatesAndEaseBackWhenReleased()
    {
        Input.SetAxis("Horizontal", 1f);
        Input.SetAxis("Vertical", 1f);
        Scenes.Run(0.05f);
        // With full input, lean rises 0.4 in one 0.05 s frame and moveAlong rises 0.15. After 0.25
        // s more, lean is held at 1.
        Assert.Equal(0.4f, animator.GetFloat("lean"), 3);
        Assert.Equal(0.15f, animator.GetFloat("moveAlong"), 3);
        Scenes.Run(0.25f);
        Assert.Equal(1f, animator.GetFloat("lean"), 3);
        Input.SetAxis("Horizontal", 0f);
        Input.SetAxis("Vertical", 0f);
        Input.SetAxis("HorizontalMassShift", -1f);
        Scenes.Run(0.05f);
        // Once released, lean eases back 0.3 per frame, from 1 to 0.7 and then to 0.4. moveAlong
        // has fallen to 0.8.
        Assert.Equal(0.7f, animator.GetFloat("lean"), 3);
        Assert.Equal(0.8f, animator.GetFloat("moveAlong"), 3);
        Input.SetAxis("HorizontalMassShift", 0f);
        Scenes.Run(0.05f);
        Assert.Equal(0.4f, animator.GetFloat("lean"), 3);
    }

    [Fact]
    public void HandsAndFeetSitOnTheirTargetsAndTheHeadLooksAtANearPointOfInterest()
    {
        Scenes.Run(0.05f);
        // The right hand sits on its target at full IK weight, and the left foot takes its
        // target's rotation.
        Assert.Equal(rider.IK_rightHandTarget.position, animator.GetIKPosition(AvatarIKGoal.RightHand));
        Assert.Equal(1f, animator.GetIKPositionWeight(AvatarIKGoal.RightHand));
        Assert.Equal(rider.IK_leftLegTarget.rotation, animator.GetIKRotation(AvatarIKGoal.LeftFoot));
        // With no point of interest in range, the head looks at camPoint.
        Assert.Equal(rider.camPoint.position, animator.lookAtPosition);
        rider.poi01 = Scenes.New("Sign", null, rider.transform.position + new Vector3(0f, 0f, 5f)).transform;
        Scenes.Run(0.05f);
        // A sign 5 ahead draws the gaze. Moved to 15 ahead it is out of range, so the look-at
        // range lies between those distances.
        Assert.Equal(rider.poi01.position, animator.lookAtPosition);
        rider.poi01.position += new Vector3(0f, 0f, 10f);
        Scenes.Run(0.05f);
        Assert.Equal(rider.camPoint.position, animator.lookAtPosition);
    }

    [Fact]
    public void ATippedBikeCrashesIntoOneRagdollInTheRidersPoseUntilRestart()
    {
        Transform pelvis = rider.transform.Find("Bip01/Bip01 Pelvis");
        // The pelvis is posed so that the ragdoll can be shown to copy the rider's current pose.
        pelvis.localRotation = Quaternion.Euler(10f, 20f, 30f);
        Bike.transform.rotation = Quaternion.Euler(0f, 0f, 70f);
        Scenes.Run(0.2f);
        GameObject man = rider.transform.Find("Man_111").gameObject;
        // A 70° tilt crashes the bike within 0.2 s: the rider mesh hides and exactly one ragdoll
        // appears at the rider's position.
        Assert.False(man.activeSelf);
        Transform ragdoll = Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "ManRiderRagDoll(Clone)");
        Assert.Equal(rider.transform.position, ragdoll.position);
        Assert.Equal(pelvis.localRotation, ragdoll.Find("Bip01/Bip01 Pelvis").localRotation);
        // RestartBike is pressed for one frame and released the next. Together these remove the
        // ragdoll, show the rider again and clear crashed.
        Input.SetButton("RestartBike", true);
        Scenes.Run(0.05f);
        Input.SetButton("RestartBike", false);
        Scenes.Run(0.05f);
        Assert.Null(GameObject.Find("ManRiderRagDoll(Clone)"));
        Assert.True(man.activeSelf);
        Assert.False(Bike.GetComponent<bicycle_code>().crashed);
    }

    [Fact]
    public void SlowRidingPutsAFootDownAndReversingPlaysTheBackwardLayer()
    {
        Bike.GetComponent<Rigidbody>().velocity = Bike.transform.forward * 0.5f;
        Scenes.Run(0.05f);
        // At 0.5 m/s, bikeSpeed is 1.8, which is 0.5 × 3.6. Layer 3 weight is (5 − 1.8) / 5 =
        // 0.64, fading out as the speed nears 5, and the right-foot IK is released.
        Assert.Equal((5 - 1.8f) / 5, animator.GetLayerWeight(3), 3);
        Assert.Equal(0f, animator.GetIKPositionWeight(AvatarIKGoal.RightFoot));
        Input.SetAxis("Vertical", -1f);
        Scenes.Run(0.2f);
        // Reversing turns layer 2 fully on and layer 3 off, and it scales animator speed to
        // bikeSpeed / 3, which stays below 1 at this pace.
        Assert.True(bicycle_code.isReverseOn);
        Assert.Equal(1f, animator.GetLayerWeight(2));
        Assert.Equal(0f, animator.GetLayerWeight(3));
        Assert.Equal(bicycle_code.bikeSpeed / 3, animator.speed, 3);
        Assert.True(animator.speed < 1f);
        Input.SetAxis("Vertical", 1f);
        // Two seconds of throttle undo all of this: layer 2 is off, the animator runs at speed 1
        // and the right foot is back on its pedal.
        Scenes.Run(2f);
        Assert.Equal(0f, animator.GetLayerWeight(2));
        Assert.Equal(1f, animator.speed);
        Assert.Equal(1f, animator.GetIKPositionWeight(AvatarIKGoal.RightFoot));
    }

    [Fact]
    public void StuntNamesFireTheirTriggersAndOtherValuesNothing()
    {
        string[] triggers = { "bunnyHop", "manual", "backflip360", "rightflip180" };
        rider.PlayA("bunnyHop");
        rider.PlayA(360);
        // Neither the name "bunnyHop" nor the number 360 sets any of these triggers.
        Assert.DoesNotContain(triggers, animator.GetBool);
        rider.PlayA("bannyhope");
        rider.PlayA("rightflip180");
        // "bannyhope" sets the bunnyHop trigger, and "rightflip180" sets its own.
        Assert.Equal(new[] { true, false, false, true }, triggers.Select(animator.GetBool));
    }

    [Fact]
    public void TheBikeSpeedsUpTurnsBrakesReversesAndCrashesWithTheCameraBehind()
    {
        Vector3 start = Bike.transform.position;
        Input.SetAxis("Vertical", 1f);
        Scenes.Run(2f);
        // Two seconds of throttle reach 28.8 (8 m/s × 3.6) over about 8 m. The HUD shows the speed
        // rounded to "29".
        Assert.Equal(28.8f, bicycle_code.bikeSpeed, 1);
        Assert.Equal("29", Hub.speed);
        Assert.Equal(8f, Vector3.Distance(start, Bike.transform.position), 0);
        float heading = Bike.transform.eulerAngles.y;
        Input.SetAxis("Horizontal", 1f);
        Scenes.Run(0.5f);
        // Half a second of full steering turns the heading by 30°.
        Assert.Equal(30f, Mathf.DeltaAngle(heading, Bike.transform.eulerAngles.y), 1);
        Input.SetAxis("Horizontal", 0f);
        Input.SetAxis("Vertical", -1f);
        Scenes.Run(1.25f);
        // Holding back first brakes. Reverse starts between 1.25 s and 2.25 s, and after 2.25 s it
        // runs at 5.
        Assert.False(bicycle_code.isReverseOn);
        Scenes.Run(1f);
        Assert.True(bicycle_code.isReverseOn);
        Assert.Equal(5f, bicycle_code.bikeSpeed, 1);
        Transform camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        // The camera sits 2 up and 5 behind in the bike's own frame.
        Assert.Equal(Bike.transform.position + Bike.transform.rotation * new Vector3(0f, 2f, -5f), camera.position);
        Bike.transform.rotation = Quaternion.Euler(0f, heading, -65f);
        Scenes.Run(0.05f);
        // A 65° roll crashes the bike within one frame and zeroes its speed.
        Assert.True(Hub.crashed);
        Assert.Equal(0f, bicycle_code.bikeSpeed);
    }
}
