/*
 * Plays the level through scripted input commands and checks walking, dashing, lock-on and target
 * cycling against the player's rigidbody, transform, components and active Cinemachine camera.
 * Each test loads the level first, and the lock-on tests call Engage so that two enemies are in
 * range before LeftShift is pressed. The speed property and AssertFacing drop the vertical part of
 * a vector, so gravity or slopes don't skew the checks.
 */
using Cinemachine;
using UnityEngine;
using Xunit;

public class MovementTests : Play
{
    /// <summary>
    /// Horizontal speed only: y is zeroed before the magnitude, so a fall or a jump adds nothing.
    /// </summary>
    static float speed
    {
        get
        {
            Vector3 velocity = player.rigidBody.velocity;
            velocity.y = 0;
            return velocity.magnitude;
        }
    }

    /// <summary>
    /// Both are looked up on each access through player, so they follow whatever object is the
    /// player at that moment.
    /// </summary>
    static PlayerController controller { get { return player.GetComponent<PlayerController>(); } }
    static EnemyDetector detector { get { return player.GetComponent<EnemyDetector>(); } }

    /// <summary>
    /// The target direction is flattened to the ground, then both vectors are normalized; a chord
    /// of 0.2 between unit vectors allows about 11.5 degrees of error.
    /// </summary>
    static void AssertFacing(Vector3 a_Direction, Vector3 a_From, Vector3 a_To)
    {
        Vector3 way = a_To - a_From;
        way.y = 0;
        Assert.True(Vector3.Distance(a_Direction.normalized, way.normalized) < 0.2f);
    }

    [Fact]
    public void WalkingFollowsTheCameraAndDashingDoublesTheSpeed()
    {
        Level();
        Transform camera = player.GetComponentInChildren<Camera>().transform;

        Run("axis 0 1", "wait 25");
        Assert.Equal(4.8f, player.transform.position.z, 2);
        Assert.Equal(0, player.transform.rotation.eulerAngles.y, 1);
        // Sideways input turns the player to 90 degrees while the camera stays at 0, so movement
        // follows the camera's axes and not the player's facing.
        Run("axis 1 0", "wait 10");
        Assert.Equal(90, player.transform.rotation.eulerAngles.y, 1);
        Assert.Equal(0, camera.rotation.eulerAngles.y, 1);
        Assert.Equal(1.8f, player.transform.position.x, 2);
        Run("axis 1 1", "wait 10");
        Assert.Equal(45, player.transform.rotation.eulerAngles.y, 1);
        // Diagonal input (1, 1) still gives a speed of 10, the same as a single axis, so the input
        // is not allowed to reach about 14.1.
        Assert.Equal(10, speed, 2);
        Assert.Equal(0, player.transform.position.y);

        // A dash doubles the speed to 20 and clears the Player tag while it lasts; 12 waits later
        // both are back.
        Run("press Space", "wait 2");
        Assert.Equal(20, speed, 2);
        Assert.Equal("Untagged", player.gameObject.tag);
        Run("wait 12");
        Assert.Equal(10, speed, 2);
        Assert.Equal("Player", player.gameObject.tag);
        // A second press right after the dash leaves the speed at 10.
        Run("press Space", "wait 2");
        Assert.Equal(10, speed, 2);
        Assert.Equal("", errors);
    }

    [Fact]
    public void LockOnFacesTheTargetAndSwitchesToTheCombatCamera()
    {
        Level();
        Engage();
        Assert.Equal(2, detector.enemyInRange.Count);

        // Lock-on picks the first enemy in the list, which the camera and the player must both
        // face.
        Run("press LeftShift", "wait 2");
        Transform target = detector.enemyInRange[0].transform;
        Transform camera = player.GetComponentInChildren<Camera>().transform;
        CinemachineVirtualCamera live = player.GetComponentInChildren<CinemachineBrain>().ActiveVirtualCamera;
        Assert.Equal(PlayerController.PlayerState.COMBAT, controller.currentState);
        Assert.Equal("CameraCombat", live.gameObject.name);
        Assert.Same(target, live.m_LookAt);
        AssertFacing(camera.forward, camera.position, target.position);
        AssertFacing(player.transform.forward, player.transform.position, target.position);

        Run("axis 0 1", "wait 2");
        Vector3 toward = player.rigidBody.velocity;
        toward.y = 0;
        AssertFacing(toward, player.transform.position, target.position);
        Run("axis 0 0", "wait 30");
        Vector3 before = player.transform.position;
        float distance = Vector3.Distance(before, target.position);
        // Sideways input while locked on circles the target: the player moves more than 0.5 but
        // keeps its distance to one decimal.
        Run("axis 1 0", "wait 30", "axis 0 0");
        Assert.True(Vector3.Distance(before, player.transform.position) > 0.5f);
        Assert.Equal(distance, Vector3.Distance(player.transform.position, target.position), 1);

        Run("press LeftShift", "wait 2");
        Assert.Equal(PlayerController.PlayerState.FREE, controller.currentState);
        Assert.Equal("CameraLibre", player.GetComponentInChildren<CinemachineBrain>().ActiveVirtualCamera.gameObject.name);
        Assert.Equal("", errors);
    }

    [Fact]
    public void LeftShiftWithNoEnemyInRangeStaysFree()
    {
        Level();
        Run("press LeftShift", "wait 2");
        Assert.Equal(PlayerController.PlayerState.FREE, controller.currentState);
        Assert.Equal("CameraLibre", player.GetComponentInChildren<CinemachineBrain>().ActiveVirtualCamera.gameObject.name);
    }

    [Fact]
    public void TheMouseWheelWrapsBothWays()
    {
        Level();
        Engage();
        Run("press LeftShift");
        Run("scroll -1");
        Assert.Equal(1, detector.enemyIndex);
        Run("scroll 1");
        Assert.Equal(0, detector.enemyIndex);
        Run("scroll 1");
        Assert.Equal(1, detector.enemyIndex);
        Run("scroll 1");
        Assert.Equal(0, detector.enemyIndex);
    }

    [Fact]
    public void TheIndexIsResetWhenTheTargetLeavesTheList()
    {
        Level();
        Engage();
        // After scrolling to index 1, that enemy is killed outright; the index falls back to 0 and
        // the camera looks at the remaining enemy.
        Run("press LeftShift", "scroll 1");
        GameObject target = detector.enemyInRange[1];
        target.GetComponent<Enemy>().TakeDamage(100);

        Run("wait 2");
        Assert.Equal(0, detector.enemyIndex);
        Assert.Same(detector.enemyInRange[0].transform, player.GetComponentInChildren<CinemachineBrain>().ActiveVirtualCamera.m_LookAt);
        Assert.Equal("", errors);
    }
}
