/*
 * Checks the game's behaviour by playing the SampleScene build as a player would, through the same
 * Click and Frames calls the console program uses. The constructor seeds the engine's Random with
 * 1 and loads a fresh scene, so each test starts at the menu with the same random draws. Play runs
 * single frames until a condition holds, optionally holding keys from Toward, which steers the
 * player at a target. Walked, Named, Look and Param read back the distance covered, objects in the
 * scene, a bone's material and music parameters.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, as in the engine, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    SampleScene scene;
    PlayerMovement player => scene.player;

    public GameTests()
    {
        // InitState replaces the static generator, so every draw the scripts make through
        // UnityEngine.Random comes out the same in each test.
        UnityEngine.Random.InitState(1);
        Reload();
    }

    /// <summary>Loads the scene; before changes it ahead of the first frame, as the scene's author would.</summary>
    void Reload(Action before = null)
    {
        SampleScene.Load();
        // Current must be read after each Load, since a load builds a new SampleScene and the old
        // one's objects are gone.
        scene = SampleScene.Current;
        before?.Invoke();
        SampleScene.Frames(1, "");
    }

    void StartPlay()
    {
        SampleScene.Click("Start");
        SampleScene.Click("Skip");
    }

    /// <summary>Runs frames, holding the keys that keys gives before each, until done or max frames.</summary>
    static bool Play(Func<bool> done, Func<string> keys = null, int max = 3000)
    {
        // done is checked before each frame and once more for the result. keys is called every
        // frame, so the steering follows the player as it moves. At 1/60 second a frame, the
        // default 3000 frames are 50 seconds of play at timeScale 1.
        for (int i = 0; i < max && !done(); i++) SampleScene.Frames(1, keys?.Invoke() ?? "");
        return done();
    }

    Func<string> Toward(Transform target) => () =>
    {
        Vector3 way = target.position - player.transform.position;
        // A dead zone of 0.3 on each axis stops the steering from flicking back and forth near the
        // target. For example, an offset of (2, 0, -0.2) gives D alone, and (-1, 0, 1) gives AW.
        return (way.x > .3f ? "D" : way.x < -.3f ? "A" : "") + (way.z > .3f ? "W" : way.z < -.3f ? "S" : "");
    };

    float Walked(int frames, string keys)
    {
        Vector3 from = player.transform.position;
        SampleScene.Frames(frames, keys);
        return (player.transform.position - from).magnitude;
    }

    /// <summary>
    /// Instantiated copies keep the prefab's name, and the prefabs themselves stay out of
    /// Host.objects, so this finds only the copies in the scene.
    /// </summary>
    static GameObject[] Named(string name) => Host.objects.Where(o => o.name == name).ToArray();

    static Material Look(BoneScript bone) => bone.GetComponent<Renderer>().material;

    float Param(string name)
    {
        scene.music.Music.getParameterByName(name, out float value);
        return value;
    }

    void AssertPlaying()
    {
        Assert.Equal((1f, 1f, 0f), (Time.timeScale, scene.inGame.alpha, scene.intro.alpha));
        // The host sets started just before it calls Start, so this shows that the dog's Start has
        // run.
        Assert.True(scene.dog.started);
    }

    [Fact]
    public void TheIntroLeadsFromTheMenuIntoPlay()
    {
        SampleScene.Click("Start");
        Assert.Equal((1f, 0f), (scene.intro.alpha, scene.menu.alpha));
        Assert.Equal("Where am I?  What happened?", scene.introManager.introText.text);
        SampleScene.Click("Next");
        Assert.Equal((0f, 1f), (scene.introManager.scenes[0].alpha, scene.introManager.scenes[1].alpha));
        Assert.Equal("Reaper: You are dead my boy, you are in heaven", scene.introManager.introText.text);
        for (int i = 0; i < 4; i++) SampleScene.Click("Next");
        Assert.Equal(("Damn that's mine!", 0f), (scene.introManager.introText.text, Time.timeScale));
        SampleScene.Click("Next");
        AssertPlaying();

        Reload();
        StartPlay();
        AssertPlaying();
    }

    [Fact]
    public void TheTutorialShowsItsImagesThenReloadsAPausedMenu()
    {
        SampleScene first = scene;
        SampleScene.Click("Tutorial");
        Assert.Equal((1f, 0f), (scene.tutorial.alpha, scene.menu.alpha));
        Assert.StartsWith("You control this skeleton", scene.tutManager.tutText.text);
        for (int i = 0; i < 5; i++) SampleScene.Click("TutorialNext");
        Assert.Equal((0f, 1f), (scene.tutManager.images[4].alpha, scene.tutManager.images[5].alpha));
        Assert.StartsWith("These are speedpotions", scene.tutManager.tutText.text);
        SampleScene.Click("TutorialNext");
        Assert.False(first.music.Music.playing);
        scene = SampleScene.Current;
        Assert.NotSame(first, scene);
        Assert.Equal((1f, 0f, 0f), (scene.menu.alpha, scene.tutorial.alpha, Time.timeScale));
        Assert.True(scene.music.Music.playing);
    }

    [Fact]
    public void QuitWorksFromTheMenuAndTheEndScreenButNotAfterStart()
    {
        int quits = 0;
        Application.quitting += () => quits++;
        SampleScene.Click("Quit");
        Assert.Equal(1, quits);
        StartPlay();
        SampleScene.Click("Quit");
        Assert.Equal(1, quits);
        Assert.True(Play(() => player.bonesLeft == 0, max: 4000));
        SampleScene.Click("EndQuit");
        Assert.Equal(2, quits);
    }

    [Fact]
    public void HeldKeysWalkThePlayerAtNormalSpeedInTheirDirection()
    {
        StartPlay();
        Vector3 from = player.transform.position;
        // 60 frames are 1 second, so 8 units means a walking speed of 8 units a second.
        Assert.Equal(8, Walked(60, "D"), 3);
        Assert.True(player.animator.GetBool("IsWalking"));
        Assert.Equal(4, Walked(30, "WA"), 3);
        Vector3 moved = player.transform.position - from;
        // Walking diagonally for half a second covers 4 units, √8 ≈ 2.83 on each axis. So x ends
        // at 8 − 2.83 = 5.17 and z at 2.83.
        Assert.Equal(8 - Math.Sqrt(8), moved.x, 3);
        Assert.Equal(Math.Sqrt(8), moved.z, 3);
        Assert.Equal(0, Walked(10, ""));
        Assert.False(player.animator.GetBool("IsWalking"));
    }

    [Fact]
    public void TheDogBitesABoneOffAStandingPlayer()
    {
        StartPlay();
        Assert.Same(scene.dog.bone.transMat, Look(scene.dog.bone));
        Assert.True(Play(() => player.bonesLeft == 7));
        SampleScene.Frames(1, "");
        Assert.Equal("7", player.bonesText.text);
        // The bite turns the first bone of the array transparent and leaves the next one opaque,
        // while the dog's own bone goes from transparent to opaque.
        Assert.Same(player.bones[0].transMat, Look(player.bones[0]));
        Assert.Same(player.bones[1].opMat, Look(player.bones[1]));
        Assert.Same(scene.dog.bone.opMat, Look(scene.dog.bone));
        Assert.True(scene.dog.animator.GetBool("HasBone"));
        Assert.True(scene.sfx.biteSFX.played);
    }

    [Fact]
    public void TheDogBuriesTheBoneAtAFreeWaypointAndComesBack()
    {
        StartPlay();
        Assert.True(Play(() => scene.waypoints.Any(w => w.burriedBone)));
        WaypointController waypoint = scene.waypoints.Single(w => w.burriedBone);
        // Exactly one Bone pile copy exists, and it sits on the chosen waypoint.
        Assert.Equal(waypoint.transform.position, Named("Bone pile").Single().transform.position);
        Assert.True(scene.sfx.digSFX.played);
        Assert.False(scene.dog.animator.GetBool("HasBone"));
        Assert.Same(player.transform, scene.dog.currentDest);
        Func<float> distance = () => (player.transform.position - scene.dog.transform.position).magnitude;
        float before = distance();
        SampleScene.Frames(30, "");
        // With the player standing still, the dog's agent closes 5 units a second × 0.5 second =
        // 2.5 units in 30 frames, as long as it doesn't reach the player within those frames.
        Assert.Equal(before - 2.5f, distance(), 3);
    }

    [Fact]
    public void WalkingOntoABuriedBoneDigsItUp()
    {
        StartPlay();
        Assert.True(Play(() => player.bonesLeft == 6));
        WaypointController waypoint = scene.waypoints.Single(w => w.burriedBone);
        Assert.True(Play(() => !waypoint.burriedBone, Toward(waypoint.transform)));
        // Digging up the pile returns one bone, taking the count from 6 to 7, and removes the pile
        // copy.
        Assert.Equal((7, "7"), (player.bonesLeft, player.bonesText.text));
        Assert.Same(player.bones[1].opMat, Look(player.bones[1]));
        Assert.Same(player.bones[0].transMat, Look(player.bones[0]));
        Assert.True(scene.sfx.getBoneSFX.played);
        Assert.Empty(Named("Bone pile"));
    }

    [Fact]
    public void APotionSpeedsThePlayerUpForPowerUpTime()
    {
        StartPlay();
        Assert.True(Play(() => scene.slots.Any(s => !s.picked)));
        // With seed 1, the first potion appears in second 21 of play.
        Assert.Equal(21, scene.timer.giveTime());
        PowerUpController slot = scene.slots.Single(s => !s.picked);
        Assert.Equal(slot.transform.position, Named("Speed potion").Single().transform.position);
        Assert.True(Play(() => slot.picked, Toward(slot.transform)));
        Assert.True(scene.sfx.potionSFX.played);
        Assert.Empty(Named("Speed potion"));
        int start = scene.timer.giveTime();
        // While boosted, the player covers 15 units in one second, against 8 without the boost.
        Assert.Equal(15, Walked(60, "D"), 3);
        Assert.True(Play(() => scene.timer.giveTime() > start + player.powerUpTime));
        // One frame after the timer passes the end of the boost, the player walks at 8 units a
        // second again.
        SampleScene.Frames(1, "");
        Assert.Equal(8, Walked(60, "A"), 3);
    }

    [Fact]
    public void TheTimerShowsWholeSecondsOfPlayOnly()
    {
        // Before Start is clicked, 120 frames (2 seconds) leave the timer at 0, so time counts
        // only during play.
        SampleScene.Frames(120, "");
        Assert.Equal("0", scene.timer.timerText.text);
        StartPlay();
        SampleScene.Frames(150, "");
        Assert.Equal("2", scene.timer.timerText.text);
    }

    [Fact]
    public void AtZeroBonesTheEndScreenFadesInAndReplayReloads()
    {
        StartPlay();
        Assert.True(Play(() => player.bonesLeft == 0, max: 4000));
        int seconds = scene.timer.giveTime();
        // At zero bones the game pauses with timeScale 0 and hides the in-game panel, while the
        // end panel has only just begun to fade in.
        Assert.Equal((0f, 0f), (Time.timeScale, scene.inGame.alpha));
        Assert.InRange(scene.end.alpha, 0.001f, 0.1f);
        // The fade completes within 120 frames even though Time.deltaTime is 0 while timeScale is
        // 0, and the timer stays frozen meanwhile.
        SampleScene.Frames(120, "");
        Assert.InRange(scene.end.alpha, 1, 1.01f);
        Assert.Equal(seconds, scene.timer.giveTime());
        Assert.Equal("You lost too many bones!", scene.endGame.endText.text);
        Assert.Equal($"You survived for {seconds} seconds", scene.endGame.endScoreText.text);
        SampleScene first = scene;
        SampleScene.Click("Replay");
        // Replay stops the old scene's music, and a new build replaces Current.
        Assert.False(first.music.Music.playing);
        scene = SampleScene.Current;
        Assert.NotSame(first, scene);
        Assert.Equal((8, 1f, 0f), (player.bonesLeft, scene.menu.alpha, scene.end.alpha));
    }

    [Fact]
    public void TheMusicFollowsTheBonesLeftAndTheTimePlayed()
    {
        Assert.True(scene.music.Music.playing);
        // On the menu, before play starts, the music already runs with Health at 10 and Intensity
        // at 0.
        Assert.Equal((10f, 0f), (Param("Health"), Param("Intensity")));
        StartPlay();
        Assert.True(Play(() => player.bonesLeft == 4));
        SampleScene.Frames(1, "");
        Assert.Equal((4.99f, 50f), (Param("Health"), Param("Intensity")));
        Assert.Equal((float)scene.timer.timeVar / 2, Param("Time"));
    }

    [Fact]
    public void AfterFiveSecondsThunderAndCrowsSoundNowAndThen()
    {
        SFX sfx = scene.sfx;
        AudioSource[] thunder = { sfx.thunder1SFX, sfx.thunder2SFX, sfx.thunder3SFX };
        AudioSource[] crows = { sfx.crow1SFX, sfx.crow2SFX, sfx.crow3SFX };
        StartPlay();
        Assert.True(Play(() => thunder.Concat(crows).Any(s => s.played)));
        // The first thunder or crow sound comes only after timeVar passes 5.
        Assert.True(scene.timer.timeVar > 5);
        Assert.True(Play(() => thunder.Any(s => s.played) && crows.Any(s => s.played)));
    }

    [Fact]
    public void StartingBonesAreCappedBelowTheWaypointCount()
    {
        // With 6 waypoints the player starts with 5 bones, one fewer than the waypoints. The
        // change must be made before the first frame for the starting count to see it.
        Reload(() => player.waypoints = player.waypoints.Take(6).ToArray());
        Assert.Equal((5, "5"), (player.bonesLeft, player.bonesText.text));
    }

    [Fact]
    public void TheDogNeverPicksAWaypointThatHoldsABone()
    {
        // Burying a bone at every waypoint but the first leaves waypoint 0 as the only free one,
        // so after its first bite the dog must head there.
        foreach (WaypointController waypoint in scene.waypoints.Skip(1)) waypoint.boneBurried();
        StartPlay();
        Assert.True(Play(() => player.bonesLeft == 7));
        Assert.Same(scene.waypoints[0].transform, scene.dog.currentDest);
    }

    [Fact]
    public void SlotsAndWaypointsHoldOneThingAtATime()
    {
        // Four spawns fill the three slots and no more, and marking an already filled slot as
        // spawned adds no potion.
        for (int i = 0; i < 4; i++) scene.powerUps.spawnRandomPowerUp();
        scene.slots[0].spawnedPickup();
        Assert.Equal((3, 3), (Named("Speed potion").Length, scene.powerUps.SpawnedAmount));
        // Picking the same slot twice removes only one potion.
        scene.slots[0].pickedPickup();
        scene.slots[0].pickedPickup();
        Assert.Equal((2, 2), (Named("Speed potion").Length, scene.powerUps.SpawnedAmount));

        scene.waypoints[0].boneBurried();
        scene.waypoints[0].boneBurried();
        Assert.Single(Named("Bone pile"));
    }

    [Fact]
    public void APotionTouchedDuringABoostIsTakenWhenTheBoostEnds()
    {
        StartPlay();
        scene.powerUps.spawnRandomPowerUp();
        scene.powerUps.spawnRandomPowerUp();
        PowerUpController[] potions = scene.slots.Where(s => !s.picked).ToArray();
        Assert.True(Play(() => potions[0].picked, Toward(potions[0].transform)));
        int start = scene.timer.giveTime();
        // For 3 seconds of the boost the player steers onto the second potion but doesn't take it.
        Assert.True(Play(() => scene.timer.giveTime() == start + 3, Toward(potions[1].transform)));
        Assert.False(potions[1].picked);
        // A distance under 2, the sum of the two collider sizes of 1, means the standing player
        // still touches the potion until the boost ends, and the next check expects the potion to
        // be taken then.
        Assert.True((potions[1].transform.position - player.transform.position).magnitude < 2);
        Assert.True(Play(() => potions[1].picked));
        Assert.True(scene.timer.giveTime() > start + player.powerUpTime);
    }
}
