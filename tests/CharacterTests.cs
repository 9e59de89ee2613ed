using System;
using Spine.Unity;
using UnityEngine;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;
using AnimationState = ZendaRa.StrategyGameKit.AnimationState;

public class CharacterTests : GameTest
{
    Character hero;
    AnimationBridge bridge;
    SkeletonAnimation[] skeletons;

    /// <summary>
    /// The hero prefab as the battle would put it on the field: with an AnimationBridge added.
    /// </summary>
    void Field()
    {
        hero = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Character/Mx-107")).GetComponent<Character>();
        bridge = hero.gameObject.AddComponent<AnimationBridge>();
        // SkeletonAnimation is read only after one 0.1 s frame, so the added bridge has run a
        // frame before the tests use it.
        Engine.Frame(0.1f);
        skeletons = bridge.SkeletonAnimation;
    }

    /// <summary>
    /// An AI that counts what reaches it.
    /// </summary>
    class CountingAI : AI
    {
        public Character initialized;
        public int decisions, wins, fails;
        /// <summary>
        /// Init and Decide still run the base AI after counting; the win and fail handlers only
        /// count.
        /// </summary>
        public override void Init(Character character) { base.Init(character); initialized = character; }
        public override CharacterState Decide() { decisions++; return base.Decide(); }
        public override void OnGameWin(object sender, EventArgs e) { wins++; }
        public override void OnGameFail(object sender, EventArgs e) { fails++; }
    }

    [Fact]
    public void EveryStateReachesEverySkeletonWithItsLoopRule()
    {
        Field();
        Assert.Same(bridge, hero.AnimationBridge);
        Assert.Equal(2, skeletons.Length);
        hero.SetAnimationState(AnimationState.MOBILE0);
        Assert.All(skeletons, s => Assert.True(s.AnimationName == "MOBILE0" && s.loop));
        hero.SetAnimationState(AnimationState.HIT);
        Assert.All(skeletons, s => Assert.True(s.AnimationName == "HIT" && !s.loop));

        // The first argument is the new state and sets Loop, since IDLE1 loops; the second comes
        // back as PreviousState.
        var args = new AnimationEventArgs(AnimationState.IDLE1, AnimationState.HIT);
        Assert.Equal((true, AnimationState.HIT), (args.Loop, args.PreviousState));
    }

    [Theory]
    [InlineData(AnimationState.ATTACK0)]
    [InlineData(AnimationState.ATTACK1)]
    public void AnAttackGoesBackToIdleWhenItsClipEnds(AnimationState attack)
    {
        Field();
        hero.SetAnimationState(attack);
        // The attack clip outlasts seven 0.1 s frames but not eight, so the return to idle shows
        // on the eighth.
        Frames(7, 0.1f);
        Assert.Equal(attack.ToString(), skeletons[0].AnimationName);
        Engine.Frame(0.1f);
        Assert.Equal("IDLE0", skeletons[0].AnimationName);
    }

    [Fact]
    public void TheEndOfAKnockUpReleasesForcedMovementAndGoesBackToIdle()
    {
        Field();
        hero.BlastUpMovement.forceControl = true;
        hero.SetAnimationState(AnimationState.FLY3);
        // Forced control holds for the whole clip and is released only on the frame that ends it.
        Frames(7, 0.1f);
        Assert.True(hero.BlastUpMovement.forceControl);
        Engine.Frame(0.1f);
        Assert.False(hero.BlastUpMovement.forceControl);
        Assert.Equal("IDLE0", skeletons[1].AnimationName);
    }

    [Fact]
    public void ADeadCharacterGoesToThePoolFourSecondsAfterItsClip()
    {
        Field();
        hero.SetAnimationState(AnimationState.DIE);
        // After 4.7 s of frames the hero is still out, and after 4.9 s it is pooled, so the clip's
        // end plus four seconds falls in between.
        Frames(47, 0.1f);
        Assert.True(hero.gameObject.activeSelf);
        Frames(2, 0.1f);
        Assert.False(hero.gameObject.activeSelf);
        Assert.True(hero.isPooled);
    }

    [Fact]
    public void PauseHoldsAcrossAStateChangeUntilUnPause()
    {
        Field();
        bridge.Pause();
        hero.SetAnimationState(AnimationState.MOBILE1);
        // A state change made while paused starts at time scale 0 rather than undoing the pause.
        Assert.All(skeletons, s => Assert.Equal(0, s.timeScale));
        bridge.UnPause();
        Assert.All(skeletons, s => Assert.Equal(1, s.timeScale));
        hero.SetAnimationState(AnimationState.IDLE1);
        Assert.All(skeletons, s => Assert.Equal(1, s.timeScale));
    }

    [Fact]
    public void HitStopSlowsEachSkeletonInTurn()
    {
        Field();
        bridge.AnimationStuck(1);
        // At first the hit stop slows only the first skeleton, to 0.1.
        Assert.Equal(new[] { 0.1f, 1f }, new[] { skeletons[0].timeScale, skeletons[1].timeScale });
        Frames(3, 0.02f);
        Frames(1, 0.02f);
        // Four 0.02 s frames, 0.08 s in all, pass the slowdown from the first skeleton to the
        // second; four more restore both to 1.
        Assert.Equal(new[] { 1f, 0.1f }, new[] { skeletons[0].timeScale, skeletons[1].timeScale });
        Frames(4, 0.02f);
        Assert.Equal(new[] { 1f, 1f }, new[] { skeletons[0].timeScale, skeletons[1].timeScale });

        bridge.AnimationStuck(1);
        bridge.Pause();
        Frames(8, 0.02f);
        // While paused, the hit stop's restores must not lift the pause, so both skeletons stay at
        // 0.
        Assert.Equal(new[] { 0f, 0f }, new[] { skeletons[0].timeScale, skeletons[1].timeScale });
    }

    [Fact]
    public void TheAIDecidesOnItsTimerOnlyWhileTheTimerIsOpen()
    {
        var unit = new GameObject("Enemy");
        // The object stays inactive until decisionInterval is set, so the AI starts with the 0.5 s
        // interval.
        unit.SetActive(false);
        var character = unit.AddComponent<Character>();
        var ai = unit.AddComponent<CountingAI>();
        ai.decisionInterval = 0.5f;
        unit.SetActive(true);
        Frames(8, 0.125f);
        Assert.Same(character, ai.initialized);
        // With the timer closed, a whole second of frames gives no decision.
        Assert.Equal(0, ai.decisions);

        ai.OpenUpdateTimer = true;
        Frames(8, 0.125f);
        Assert.Equal(2, ai.decisions);
        Frames(1, 0.125f);
        // With a 0.5 s interval, eight 0.125 s frames give two decisions and a ninth frame gives a
        // third.
        Assert.Equal(3, ai.decisions);
    }

    [Fact]
    public void WinAndFailReachTheAIOnlyWhileItIsEnabled()
    {
        var ai = new GameObject("Enemy").AddComponent<CountingAI>();
        var events = Singleton<XJEventManager>.Instance;
        events.DispatchEvent(XJEventType.GAME_WIN, this, EventArgs.Empty);
        ai.enabled = false;
        events.DispatchEvent(XJEventType.GAME_WIN, this, EventArgs.Empty);
        events.DispatchEvent(XJEventType.GAME_FAIL, this, EventArgs.Empty);
        // Only the first win counts: while disabled, the AI hears neither result.
        Assert.Equal((1, 0), (ai.wins, ai.fails));
        ai.enabled = true;
        events.DispatchEvent(XJEventType.GAME_FAIL, this, EventArgs.Empty);
        Assert.Equal((1, 1), (ai.wins, ai.fails));
    }
}
