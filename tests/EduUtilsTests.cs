using System.Collections.Generic;
using System.Linq;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class EduUtilsTests
{
    /// <summary>
    /// Each Engine.Step is one frame of game time, so timed behaviour is checked by bracketing it,
    /// for example 45 and 55 frames around a one-second clip.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Step();
    }

    [Fact]
    public void RandomizerDrawsEachNumberOnceBeforeAResetAndSkipsBlocks()
    {
        // With 4 blocked, the range 2 to 5 leaves three numbers, so three draws must give 2, 3 and
        // 5 in some order; the last one drawn is expected to be the latest block.
        var randomizer = new Randomizer(2, 5);
        randomizer.randomRule.addBlock(4);
        var drawn = new[] { randomizer.getRandom(false), randomizer.getRandom(false), randomizer.getRandom(false) };
        Assert.Equal(new[] { 2, 3, 5 }, drawn.OrderBy(n => n));
        Assert.Equal(drawn[2], randomizer.randomRule.getLastBlock());
        Assert.False(randomizer.randomRule.hasNumbersLeft());
        // With the argument false the exhausted randomizer returns -1, while the call without an
        // argument starts over and draws again inside 2 to 5.
        Assert.Equal(-1, randomizer.getRandom(false));
        Assert.InRange(randomizer.getRandom(), 2, 5);
    }

    [Fact]
    public void RandomizerWithEnableBlockNeverRepeatsTheLastNumberAcrossAReset()
    {
        // With only two items and blocking on, the only draw that differs from the last one is the
        // other item, so twenty draws must strictly alternate, also across each reset.
        var randomizer = new Randomizer(new object[2], enableBlock: true);
        int last = randomizer.getRandom();
        for (int i = 0; i < 20; i++)
        {
            int next = randomizer.getRandom();
            Assert.NotEqual(last, next);
            last = next;
        }
    }

    [Fact]
    public void ObjectSequenceShowsOnlyTheCurrentChild()
    {
        Engine.Reset();
        var sequence = new GameObject("Sequence").AddComponent<ObjectSequence>();
        // The nested initializer sets parent on the transform the new GameObject already has, so
        // each child hangs under the sequence rather than getting a new Transform.
        sequence.children = new[] { "A", "B", "C" }.Select(n => new GameObject(n) { transform = { parent = sequence.transform } }).ToArray();
        foreach (var child in sequence.children)
            child.AddComponent<SpriteRenderer>();
        Engine.StartScene();
        // Index 2 is the third child, so A and B must be deactivated and only C left active.
        sequence.setCurrentChildIndex(2);
        Assert.Equal(new[] { false, false, true }, sequence.children.Select(c => c.activeSelf));
        // The renderers were added before StartScene, and the saved one at index 1 must be that
        // same instance from B.
        Assert.Same(sequence.children[1].GetComponent<SpriteRenderer>(), sequence.GetSavedComponentAt<SpriteRenderer>(1));
    }

    [Fact]
    public void MouseProcessorPressesClicksOnReleaseOverTheSameObjectAndHoversOnlyWhenCaptured()
    {
        Engine.Reset();
        var camera = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        var events = new List<string>();
        GameObject Target(string name, float x)
        {
            var go = new GameObject(name);
            go.transform.position = new Vector3(x, 0);
            go.AddComponent<BoxCollider2D>();
            go.AddComponent<MouseEventSystem>().MouseEvent += (target, type) => events.Add(target.name + " " + type);
            return go;
        }
        Target("Left", -2);
        var right = Target("Right", 2);
        Engine.StartScene();
        void Mouse(float x, bool pressed)
        {
            // The world point goes through the camera to screen coordinates, so the press is
            // hit-tested the way a real pointer would be; each call also runs one frame.
            Engine.SetMouse(camera.WorldToScreenPoint(new Vector3(x, 0)), pressed);
            Engine.Step();
        }

        Mouse(-2, true);
        Mouse(-2, false);
        Mouse(-2, true);
        // Pressing over Left but releasing over Right must give no CLICK: a click needs the press
        // and the release over the same object.
        Mouse(2, false);
        Assert.Equal(new[] { "Left MOUSE_BUTTON_0", "Left CLICK", "Left MOUSE_BUTTON_0" }, events);

        events.Clear();
        // Only after move capture is turned on are ENTER and EXIT raised at all, which is why the
        // earlier moves produced none.
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        Mouse(-2, false);
        // With Right's collider disabled, moving to it only makes Left raise EXIT and Right raises
        // nothing.
        right.GetComponent<BoxCollider2D>().enabled = false;
        Mouse(2, true);
        Assert.Equal(new[] { "Left ENTER", "Left EXIT" }, events);
    }

    [Fact]
    public void SoundManagerPlaysForTheClipLengthThenRaisesSoundComplete()
    {
        Engine.Reset();
        Engine.StartScene();
        SoundManager.reset();
        var manager = SoundManager.getInstance();
        // 44100 samples at 44100 Hz on one channel make a clip one second long.
        var clip = manager.addSound(AudioClip.Create("word", 44100, 1, 44100, false), "VOICE");
        var completed = new List<AudibleSound>();
        var sound = clip.Play();
        sound.SoundComplete += completed.Add;
        Frames(45);
        // The lookup through the VOICE layer and the clip's name shows that addSound registered
        // the clip under that layer.
        Assert.True(manager.IsPlaying(manager.getLayerByName("VOICE").getSoundByName("word")));
        Assert.Empty(completed);
        Frames(10);
        Assert.False(manager.IsPlaying(clip));
        Assert.Equal(new[] { sound }, completed);

        clip.Play().SoundComplete += completed.Add;
        // A sound stopped by StopAll is not complete, so no second SoundComplete must arrive even
        // after 60 more frames.
        manager.StopAll();
        Frames(60);
        Assert.False(manager.IsPlaying(clip));
        Assert.Single(completed);
    }

    [Fact]
    public void LifeHudHidesOneIconALifeAndCountsWhatIsLeft()
    {
        Engine.Reset();
        var hud = new GameObject("Lives").AddComponent<LifeHUD>();
        hud.lifeIcons = new[] { new GameObject("Life1"), new GameObject("Life2") };
        // Each call hides one icon, starting from the last, and returns how many are left; with
        // two icons that is 1, then 0, and it stays 0 once none are left.
        Assert.Equal(1, hud.decreaseLifes());
        Assert.False(hud.lifeIcons[1].activeSelf);
        Assert.Equal(0, hud.decreaseLifes());
        Assert.Equal(0, hud.decreaseLifes());
    }

    [Fact]
    public void ParticleSystemCleanerReportsAndDestroysItsEffectWhenItEnds()
    {
        Engine.Reset();
        var effect = new GameObject("Stars");
        var particles = effect.AddComponent<ParticleSystem>().main;
        // A half-second effect must still be running after 20 frames and must be over after 30.
        particles.duration = 0.5f;
        var cleaner = effect.AddComponent<ParticleSystemCleaner>();
        Engine.StartScene();
        int done = 0;
        cleaner.ParticleSystemDone += e => done++;
        Frames(20);
        Assert.Equal(0, done);
        // This uses the implicit bool conversion, which becomes false once the object is
        // destroyed.
        Assert.True(effect);
        Frames(10);
        Assert.Equal(1, done);
        Assert.False(effect);
    }
}
