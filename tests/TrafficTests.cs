/*
 * Tests the car, player, back-spawner and distance-removal scripts by placing objects along x,
 * setting lanes and stepping time, then checking speeds, stops, follow state and positions.
 */
using UnityEngine;
using Xunit;

public class CarTests : SceneTest {
    /// <summary>
    /// Cars are tagged Car, carry a rigidbody and start in lane 1 unless given another.
    /// </summary>
    static RH_CarController Car(float x, int lane = 1, bool kinematic = false) {
        GameObject car = Make("Car" + x, "Car");
        car.transform.position = new Vector3(x, 0, 0);
        car.AddComponent<Rigidbody>().isKinematic = kinematic;
        RH_CarController controller = car.AddComponent<RH_CarController>();
        controller.curLane = lane;
        return controller;
    }

    static RH_HoboController Hobo(float x, int lane) {
        RH_HoboController hobo = Make("Hobo", "Player").AddComponent<RH_HoboController>();
        hobo.transform.position = new Vector3(x, 0, 0);
        hobo.isAtLane = lane;
        return hobo;
    }

    [Fact]
    public void OnSpawnedLaunchesItAndFixedUpdatePushesItAlongItsRight() {
        RH_HoboController hobo = Hobo(0, 0);
        RH_CarController car = Car(0, kinematic: true);
        // A 90° turn about up points the car's right along -z. After a second it must be at speed
        // 0.8, have moved below z -0.1 and kept x near 0.
        car.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
        car.SendMessage("OnSpawned");
        Assert.Same(hobo, car.hobo);
        Run(1);
        Assert.Equal(0.8f, car.moveSpeed, 3);
        Vector3 moved = car.transform.position;
        Assert.True(moved.z < -0.1f && System.Math.Abs(moved.x) < 1e-4f, moved.ToString());
    }

    [Fact]
    public void HaltsOnlyForThePlayerInItsLaneAheadOfItWithTheTrapRunOut() {
        // The player sits 3 ahead in the car's lane. The car stops only once laneTrapTime is 0,
        // and resumes at 0.8 when the player is behind it or in lane 2.
        RH_HoboController hobo = Hobo(3, 1);
        RH_CarController car = Car(0);
        car.hobo = hobo;
        Run(0.5f);
        Assert.False(car.hasStopped);
        hobo.laneTrapTime = 0;
        Run(0.5f);
        Assert.True(car.hasStopped);
        Assert.Equal(0, car.moveSpeed, 3);
        hobo.transform.position = new Vector3(-3, 0, 0);
        Run(0.5f);
        Assert.False(car.hasStopped);
        hobo.transform.position = new Vector3(3, 0, 0);
        hobo.isAtLane = 2;
        Run(0.5f);
        Assert.False(car.hasStopped);
        Assert.Equal(0.8f, car.moveSpeed, 3);
    }

    [Fact]
    public void FollowsAnOccupiedCarAheadInItsLaneBrakesBehindItAndLetsGoWhenItDespawns() {
        // Collisions with a car in lane 2, an empty car and a car behind leave hasCar false. Only
        // the occupied car ahead sets it, and the follower then brakes to 0.
        RH_CarController back = Car(0), other = Car(4, lane: 2), empty = Car(5), behind = Car(-5), front = Car(6);
        empty.isEmpty = true;
        Run(0.5f);
        foreach (RH_CarController car in new[] { other, empty, behind }) back.SendMessage("OnCollisionEnter", new Collision(car.gameObject));
        Assert.False(back.hasCar);
        back.SendMessage("OnCollisionEnter", new Collision(front.gameObject));
        Assert.True(back.hasCar);
        Run(0.5f);
        Assert.Equal(0, back.moveSpeed, 3);
        // When the car ahead despawns, the follower lets go and the despawned car turns kinematic.
        front.SendMessage("OnDespawned");
        Assert.False(back.hasCar);
        Assert.True(front.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void HittingThePlayerSendsDieToThePlayer() {
        Recorder player = Make("Player", "Player").AddComponent<Recorder>();
        RH_CarController car = Car(0);
        // Hitting an object tagged Player is expected to send a single Die with 0 to the Recorder
        // on the Player-tagged object.
        car.SendMessage("OnCollisionEnter", new Collision(Make("Other", "Player")));
        Assert.Equal(("Die", (object)0), Assert.Single(player.got));
    }

    [Fact]
    public void HoboTracksItsPositionAndCountsTheTrapDownOnlyWhileTrapped() {
        RH_HoboController hobo = Hobo(2, 1);
        // Untrapped, laneTrapTime stays at 5 while curPos follows the position; once trapped, it
        // falls by one per second.
        Run(1);
        Assert.Equal(2, hobo.curPos.x);
        Assert.Equal(5, hobo.laneTrapTime);
        hobo.trap = true;
        Run(1);
        Assert.Equal(4, hobo.laneTrapTime, 3);
    }
}

public class FollowerTests : SceneTest {
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BackSpawnerKeepsItsGapBehindTheTargetAndNeverMovesBack(bool linear) {
        GameObject hobo = Make("Hobo");
        RH_BackSpawner spawner = Make("Spawner").AddComponent<RH_BackSpawner>();
        spawner.linear = linear;
        // The spawner starts 5 behind the player at 0. After the player moves to 10 it closes to 5
        // to the nearest unit, keeping the gap, and it stays at 5 when the player goes back to 0.
        spawner.transform.position = new Vector3(-5, 0, 0);
        Frame();
        hobo.transform.position = new Vector3(10, 0, 0);
        Run(3);
        Assert.Equal(5, spawner.transform.position.x, 0);
        hobo.transform.position = new Vector3(0, 0, 0);
        Run(1);
        Assert.Equal(5, spawner.transform.position.x, 0);
    }

    [Fact]
    public void RemovedOnceMoreThanDistanceBehindTheCamera() {
        GameObject camera = Make("Camera", "MainCamera");
        RCGRemoveAfterDistance remover = Make("Lane").AddComponent<RCGRemoveAfterDistance>();
        // The lane sits at -10: with the camera at 9 it is 19 behind and kept, and at 11 it is 21
        // behind and removed.
        remover.transform.position = new Vector3(-10, 0, 0);
        Frame();
        camera.transform.position = new Vector3(9, 0, 0);
        Frame();
        Assert.True(remover);
        camera.transform.position = new Vector3(11, 0, 0);
        Frame();
        Assert.False(remover);
    }
}
