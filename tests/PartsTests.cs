/*
 * Play-mode tests that start a level through the GameTest helpers, drive the player or call
 * components directly, then check what the level's objects did. Each test covers a group of
 * related components: popups and the object pool, cargo joints, checkpoints and towing, trigger
 * areas, physics and effect scripts, and UI or audio handlers. They read shared game state through
 * the returned GameManager, `Find<T>` and static classes such as PlayerData and Saved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests : GameTest
{
    [Fact]
    public void InGamePopupRisesFadesAndReturnsToThePool()
    {
        // The popup should start just above the player, 0.2 units along the player's up axis.
        GameManager game = PlayAndGo(GameRegime.Story, 1);
        game.Popup("Wrong way");
        InGamePopup popup = Find<InGamePopup>();
        Assert.Equal("Wrong way", popup.text.text);
        AssertNear(game.playerTransform.position + game.playerTransform.up * 0.2f, popup.transform.position);
        float start = popup.transform.position.y;
        // Half a second in, the popup has risen and is still fully opaque. By 1.5 s its alpha is
        // between 0.3 and 0.7, and by 2.2 s it is inactive.
        Frames(0.5f);
        Assert.True(popup.transform.position.y > start);
        Assert.Equal(1f, popup.text.color.a);
        Frames(1f);
        Assert.InRange(popup.text.color.a, 0.3f, 0.7f);
        Frames(0.7f);
        Assert.False(popup.gameObject.activeSelf);

        // The first call reuses the popup that was just deactivated, so "One" lands in it; the
        // test expects three children under the shared parent after both calls.
        game.Popup("One");
        game.Popup("Two");
        Assert.Equal("One", popup.text.text);
        Assert.Equal(3, popup.transform.parent.childCount);
    }

    [Fact]
    public void CargoIsJoinedToTheLuggagePoints()
    {
        GameManager game = Play(GameRegime.Story, 3);
        Cargo[] cargo = UnityEngine.Object.FindObjectsOfType<Cargo>();
        Luggage[] points = game.playerCar.GetComponentsInChildren<Luggage>();
        // Cargo and luggage points are paired by array index, so the test relies on both searches
        // returning them in matching order.
        Assert.Equal(2, cargo.Length);
        for (int i = 0; i < cargo.Length; i++)
        {
            FixedJoint joint = cargo[i].GetComponent<FixedJoint>();
            Assert.Same(points[i].transform, cargo[i].transform.parent);
            AssertNear(points[i].transform.position, cargo[i].transform.position);
            AssertNear(game.playerTransform.position, cargo[i].transform.position);
            Assert.Equal(new[] { 800f, 600f }, new[] { joint.breakForce, joint.breakTorque });
            Assert.Same(game.playerTransform.GetComponent<Rigidbody>(), joint.connectedBody);
        }
    }

    [Fact]
    public void CheckpointsTowingZoneAndTaskGivers()
    {
        GameManager game = PlayAndGo(GameRegime.Story, 1);
        TaskController zone = game.taskController;
        Checkpoint checkpoint = Find<Checkpoint>();
        // Entering a checkpoint moves the task zone to the checkpoint's `newTarget`, shows that
        // target and hides the checkpoint itself.
        Enter(checkpoint);
        AssertNear(checkpoint.newTarget.position, zone.transform.position);
        Assert.True(checkpoint.newTarget.gameObject.activeSelf && !checkpoint.gameObject.activeSelf);

        Transform bot = game.botController.transform.GetChild(0);
        // Driving into the first bot should tow it: `block` is set, the bot gets a joint to the
        // player's rigidbody, and the zone moves to (45, 0, 135).
        Enter(game.playerTransform, bot);
        Assert.True(bot.GetComponent<CarEvacuation>().block);
        Assert.Same(game.playerTransform.GetComponent<Rigidbody>(), bot.GetComponent<FixedJoint>().connectedBody);
        AssertNear(new Vector3(45, 0, 135), zone.transform.position);

        Enter(zone);
        Assert.True(zone.correct_zone);
        Exit(zone);
        Assert.False(zone.correct_zone);

        TaskGiver giver = Assert.Single(UnityEngine.Object.FindObjectsOfType<TaskGiver>());
        Assert.Equal(CarType.Tachka2, giver.task.carType);
        TaskGiver offered = null;
        // The handler stores the giver it is passed, so the `Assert.Same` below proves the event
        // reports the giver that was entered.
        giver.TaskCanBeStarted += g => offered = g;
        Enter(giver);
        Assert.Same(giver, offered);
    }

    [Fact]
    public void AreaScriptsReactToThePlayer()
    {
        GameManager game = PlayAndGo(GameRegime.Story, 2);
        // On level 2, the object at index 2 of `setActiveObj` is expected to be active.
        Assert.True(Find<SetObjActiveOnLevel>().setActiveObj[2].activeSelf);
        SnowTrigger snow = Find<SnowTrigger>();
        Enter(snow);
        Assert.True(game.inDirt);
        Exit(snow);
        Assert.False(game.inDirt);

        AnimationTrigger gate = Find<AnimationTrigger>();
        Enter(gate);
        Assert.True(gate.Animator.GetBool("Open"));
        Exit(gate);
        Assert.False(gate.Animator.GetBool("Open"));

        MeshRenderer marker = game.taskController.finishPrefab.GetComponent<MeshRenderer>();
        // The finish marker's renderer is hidden while the player is inside it and shown again on
        // exit.
        Enter(marker);
        Assert.False(marker.enabled);
        Exit(marker);
        Assert.True(marker.enabled);
    }

    [Fact]
    public void BodyScriptsRopeDampingAndFinishedEffects()
    {
        GameManager game = Play(GameRegime.Story, 3);
        CFX_AutoDestructShuriken effect = Find<CFX_AutoDestructShuriken>();
        // With the default `OnlyDeactivate`, the effect is only disabled after 1.5 s. The copy
        // below clears that flag and is expected to be destroyed, which Unity's overloaded `==`
        // reports as null.
        Frames(1.5f);
        Assert.False(effect.gameObject.activeSelf);
        GameObject copy = UnityEngine.Object.Instantiate(effect.gameObject);
        copy.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = false;
        copy.SetActive(true);
        Frames(1.5f);
        Assert.True(copy == null);

        Transform log = game.playerCar.logs.GetComponentInChildren<Log>().transform;
        Rope rope = log.GetComponentInChildren<Rope>();
        // The log moves 6 units along x. After one 0.05 s frame, the rope's line renderer should
        // be off, with its second point at the log.
        log.position += new Vector3(6, 0, 0);
        PlayerLoop.Frame(0.05f);
        Assert.False(rope.lr.enabled);
        AssertNear(log.position, rope.lr.GetPosition(1));

        KostilBody body = game.playerTransform.GetComponent<KostilBody>();
        Rigidbody rigidbody = body.SelfRigidbody;
        // The velocity is set to jump from 2 to 2.7 along z between the stored old and current
        // values. After 0.1 s, the test expects 1.8 along z, and angular velocity falling from 1
        // to 0.1.
        body.oldVelosVector3 = new Vector3(0, 0, 2);
        body.curentVelosVector3 = rigidbody.velocity = new Vector3(0, 0, 2.7f);
        rigidbody.angularVelocity = new Vector3(0, 1, 0);
        Frames(0.1f);
        AssertNear(new Vector3(0, 0, 1.8f), rigidbody.velocity);
        AssertNear(new Vector3(0, 0.1f, 0), rigidbody.angularVelocity);
    }

    [Fact]
    public void SmallHandlers()
    {
        GameManager game = Play(GameRegime.Story, 1);
        Assert.True(Find<SoundPlayer>().audioSource.isPlaying);
        AudioSource clipSource = AudioManager.instance.clipSource;
        Find<PlayerAnimSounds>().PlayTowSound();
        Assert.True(clipSource.isPlaying && clipSource.loop && clipSource.clip.name == "hydraulic");
        Find<PlayerAnimSounds>().StopTowSound();
        Assert.False(clipSource.isPlaying);

        var output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured only around the button press and restored before asserting,
        // so the link printed by OpenUrl can be found in the captured text.
        Console.SetOut(output);
        Program.Press("Rate Link");
        Console.SetOut(console);
        Assert.Contains(Find<OpenUrl>().link, output.ToString());

        WorkWithTime time = Find<WorkWithTime>();
        // The Time Button sets `timeScale` from the `stop` flag: 0 when `stop` is true, 1 when it
        // is false.
        time.stop = true;
        Program.Press("Time Button");
        Assert.Equal(0, Time.timeScale);
        time.stop = false;
        Program.Press("Time Button");
        Assert.Equal(1, Time.timeScale);

        bool completed = false;
        Action onCompleted = () => completed = true;
        PlayerData.TutorialComplitedEvent += onCompleted;
        game.TutorialCompleted();
        // The handler is removed before asserting, because the event is static and would otherwise
        // stay attached for later tests.
        PlayerData.TutorialComplitedEvent -= onCompleted;
        Assert.True(completed);
        Assert.Equal(1, Saved.tutorialCompleted);

        Assert.Null(Find<TeleportToFinish>());
        Assert.False(Find<TestUI>().lvl.gameObject.activeSelf);
        // The teleport button and the level and regime labels appear only after `isDebugBuild` is
        // set and the level restarts. After restarting, the player is read through
        // `GameManager.instance`.
        Debug.isDebugBuild = true;
        game.Restart();
        Frames(0.1f);
        Assert.Equal(new[] { "LEVEL:1", "REGIME:Story" }, new[] { Find<TestUI>().lvl.text, Find<TestUI>().regime.text });
        Program.Press("Teleport");
        AssertNear(new Vector3(0, 0, 155), GameManager.instance.playerTransform.position);
    }
}
