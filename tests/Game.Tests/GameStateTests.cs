/*
 * Tests a stack-based state machine and two timed helpers. Every state shares one handler built by
 * Handler, which writes "state.event" strings to log, so each test checks call order by comparing
 * the whole log. The extra map lets a test attach more work to one state's events, such as
 * changing state from inside a callback. The last two tests drive a fade transition and an eased
 * interval with fixed time steps, checking when each callback fires and when each reports that it
 * is done.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class GameStateTests {
    enum S { A, B, C }

    /// <summary>
    /// xUnit builds a new instance of the class for each test, so log and extra start empty in
    /// every test and never carry entries from one test to the next.
    /// </summary>
    List<string> log = new List<string>();
    Dictionary<S, Action<GSMachine.StateEvent>> extra = new Dictionary<S, Action<GSMachine.StateEvent>>();

    /// <summary>
    /// Handler is passed to Init as the factory for per-state handlers. The cast back to S unboxes
    /// the state, so a value of any other enum type would throw here.
    /// </summary>
    GSMachine.UpdateStateDelegate Handler(Enum state) {
        return delegate(GSMachine.StateEvent ev) {
            // The log entry is written before the extra hook runs, which is why "A.Enter" comes
            // before "A.Enter done" in the nested-change test.
            log.Add(state + "." + ev);
            Action<GSMachine.StateEvent> more;
            if(extra.TryGetValue((S)state, out more)) {
                more(ev);
            }
        };
    }

    GSMachine Start(S first) {
        var machine = new GSMachine();
        machine.Init(Handler, first);
        return machine;
    }

    [Fact]
    public void InitEntersTheFirstState() {
        var machine = Start(S.A);
        Assert.Equal(new[] { "A.Enter" }, log);
        Assert.Equal(S.A, machine.CurrentState);
    }

    [Fact]
    public void ChangeStateExitsTheOldStateThenEntersTheNew() {
        var machine = Start(S.A);
        machine.ChangeState(S.B);
        machine.StateUpdate();
        Assert.Equal(new[] { "A.Enter", "A.Exit", "B.Enter", "B.Execute" }, log);
    }

    [Fact]
    public void ChangeStateToTheCurrentStateDoesNothing() {
        var machine = Start(S.A);
        machine.ChangeState(S.A);
        Assert.Equal(new[] { "A.Enter" }, log);
    }

    [Fact]
    public void PushKeepsTheLowerStateWithoutExit() {
        var machine = Start(S.A);
        machine.PushState(S.B);
        machine.StateUpdate();
        Assert.Equal(new[] { "A.Enter", "B.Enter", "B.Execute" }, log);
        Assert.True(machine.IsStateInStack(S.A));
        Assert.Equal(S.B, machine.CurrentState);
    }

    [Fact]
    public void PopExitsTheTopAndTheLowerStateCarriesOn() {
        var machine = Start(S.A);
        machine.PushState(S.B);
        machine.PopState();
        machine.StateUpdate();
        Assert.Equal(new[] { "A.Enter", "B.Enter", "B.Exit", "A.Execute" }, log);
        Assert.False(machine.IsStateInStack(S.B));
    }

    [Fact]
    public void ChangeStateExitsEveryStackedStateTopFirst() {
        var machine = Start(S.A);
        machine.PushState(S.B);
        machine.ChangeState(S.C);
        Assert.Equal(new[] { "A.Enter", "B.Enter", "B.Exit", "A.Exit", "C.Enter" }, log);
        Assert.False(machine.IsStateInStack(S.A));
    }

    [Fact]
    public void ChangeStateInsideEnterRunsAfterThatEnter() {
        GSMachine machine = null;
        extra[S.A] = ev => {
            if(ev == GSMachine.StateEvent.Enter) {
                machine.ChangeState(S.B);
                log.Add("A.Enter done");
            }
        };
        // Init runs A's Enter hook at once, and that hook uses machine, so the variable must be
        // assigned before Init. Start would only return after Enter had already run while machine
        // was still null.
        machine = new GSMachine();
        machine.Init(Handler, S.A);
        // "A.Enter done" coming before "A.Exit" shows that a change requested inside Enter waits
        // until that Enter handler has returned.
        Assert.Equal(new[] { "A.Enter", "A.Enter done", "A.Exit", "B.Enter" }, log);
        Assert.Equal(S.B, machine.CurrentState);
    }

    [Fact]
    public void ChangeStateInsideExecuteIsAppliedInTheSameUpdate() {
        GSMachine machine = null;
        extra[S.A] = ev => {
            if(ev == GSMachine.StateEvent.Execute) {
                machine.ChangeState(S.B);
            }
        };
        // Start can be used here because the hook acts only on Execute, which first fires in
        // StateUpdate, after machine is set.
        machine = Start(S.A);
        machine.StateUpdate();
        Assert.Equal(new[] { "A.Enter", "A.Execute", "A.Exit", "B.Enter" }, log);
    }

    [Fact]
    public void ShutdownExitsEveryState() {
        var machine = Start(S.A);
        machine.PushState(S.B);
        machine.Shutdown();
        Assert.Equal(new[] { "A.Enter", "B.Enter", "B.Exit", "A.Exit" }, log);
    }

    class Loader : SceneLoader {
        public List<string> log;
        public bool done;
        public void Load() { log.Add("Load"); }
        public bool IsFinished() { return done; }
        public void ActiveScene() { log.Add("ActiveScene"); }
    }

    [Fact]
    public void TransitionRunsItsStepsInOrder() {
        var loader = new Loader { log = log };
        var transition = new TransitionFade {
            duration = 1f,
            tweenIn = TweenFunc.TweenType.Cubic_EaseOut,
            tweenOut = TweenFunc.TweenType.Cubic_EaseOut,
            sceneLoader = loader,
            onStepOutDidFinish = () => log.Add("StepOutDidFinish"),
            onStepInEnter = () => log.Add("StepInEnter"),
            onStepInDidFinish = () => log.Add("StepInDidFinish")
        };
        // Each call adds a quarter of the one-second duration. The first call changes nothing. The
        // second ends the fade out and starts loading. Further calls only wait while the loader
        // reports that it is unfinished.
        Assert.False(transition.Advance(0.25f));
        Assert.Empty(log);
        Assert.False(transition.Advance(0.25f));
        Assert.Equal(new[] { "StepOutDidFinish", "Load" }, log);
        Assert.False(transition.Advance(0.25f));
        Assert.Equal(new[] { "StepOutDidFinish", "Load" }, log);
        loader.done = true;
        // Once the loader is done, the scene is activated and the fade in starts within the next
        // two calls. The sixth call, at 1.5 seconds in total, returns true and runs the last
        // callback.
        Assert.False(transition.Advance(0.25f));
        Assert.False(transition.Advance(0.25f));
        Assert.Equal(new[] { "StepOutDidFinish", "Load", "ActiveScene", "StepInEnter" }, log);
        Assert.True(transition.Advance(0.25f));
        Assert.Equal("StepInDidFinish", log[log.Count - 1]);
    }

    [Fact]
    public void EaseStepGivesEasedProgressAndFinishes() {
        var action = new ActionEaseInverval { duration = 2f, tweenType = TweenFunc.TweenType.Cubic_EaseOut };
        // Step adds to the elapsed time. 1 of 2 seconds gives t = 0.5, and cubic ease-out gives 1
        // − (1 − 0.5)³ = 0.875, checked to four decimal places.
        Assert.Equal(0.875f, action.Step(1f), 4);
        Assert.False(action.IsFinished);
        // Another 1.5 seconds brings the elapsed time to 2.5, past the 2-second duration, so the
        // result is exactly 1 and the action is finished. Reset then clears that flag.
        Assert.Equal(1f, action.Step(1.5f));
        Assert.True(action.IsFinished);
        action.Reset();
        Assert.False(action.IsFinished);
    }
}
