using System;
using System.Collections.Generic;

/// <summary>
/// Game-state stack. Each state has a handler, got from the delegate given to Init, that is called
/// with Enter when the state is entered, Execute on each StateUpdate while it is on top, and Exit
/// when it is left. ChangeState leaves every state in the stack, top first, and enters the new one;
/// to the current state it does nothing, so that state is not rerun. PushState enters a state over
/// the current one, which stays in the stack without an Exit; PopState leaves the top state and the
/// one below carries on, without a new Enter. A change asked for from inside a handler is applied
/// once that handler returns, in the order asked.
/// </summary>
public class GSMachine {
    public enum StateEvent {
        Enter,
        Execute,
        Exit
    }
    public delegate void UpdateStateDelegate(StateEvent stateEvent);
    public delegate UpdateStateDelegate OnStateChangeDelegate(Enum state);

    class StateEntry {
        public Enum state;
        public UpdateStateDelegate update;
    }

    OnStateChangeDelegate onStateChange;
    List<StateEntry> states = new List<StateEntry>();
    Queue<Action> pending = new Queue<Action>();
    bool running;

    public Enum CurrentState {
        get { return states.Count > 0 ? states[states.Count - 1].state : null; }
    }

    public void Init(OnStateChangeDelegate onStateChange, Enum initState) {
        this.onStateChange = onStateChange;
        ChangeState(initState);
    }

    public void ChangeState(Enum state) {
        Run(delegate() {
            if(states.Count > 0 && CurrentState.Equals(state)) {
                return;
            }
            ExitAll();
            Enter(state);
        });
    }

    public void PushState(Enum state) {
        Run(delegate() {
            Enter(state);
        });
    }

    public void PopState() {
        Run(delegate() {
            if(states.Count > 0) {
                ExitTop();
            }
        });
    }

    public void StateUpdate() {
        Run(delegate() {
            if(states.Count > 0) {
                Call(states[states.Count - 1], StateEvent.Execute);
            }
        });
    }

    public bool IsStateInStack(Enum state) {
        return states.Exists(entry => entry.state.Equals(state));
    }

    public void Shutdown() {
        Run(ExitAll);
    }

    /// <summary>
    /// Runs the step now, or after the running handler returns when called from one.
    /// </summary>
    void Run(Action step) {
        if(running) {
            pending.Enqueue(step);
            return;
        }
        running = true;
        try {
            step();
            while(pending.Count > 0) {
                pending.Dequeue()();
            }
        } finally {
            running = false;
        }
    }

    void Enter(Enum state) {
        var entry = new StateEntry();
        entry.state = state;
        entry.update = onStateChange(state);
        states.Add(entry);
        Call(entry, StateEvent.Enter);
    }

    void ExitTop() {
        var entry = states[states.Count - 1];
        Call(entry, StateEvent.Exit);
        states.Remove(entry);
    }

    void ExitAll() {
        while(states.Count > 0) {
            ExitTop();
        }
    }

    void Call(StateEntry entry, StateEvent stateEvent) {
        if(entry.update != null) {
            entry.update(stateEvent);
        }
    }
}
