/*
 * Provides a small state machine. A State holds three optional callbacks. StateSystem keeps the
 * current state and calls onEnter on Init, onUpdate on Update, and onExit then onEnter on
 * ChangeState.
 */
using System;
using UnityEngine;

public sealed class State
{
    public Action onEnter, onExit, onUpdate;
}
public sealed class StateSystem
{
    private State _state;

    public State GetState()
    {
        return _state;
    }

    /// <summary>
    /// Must be called before Update or ChangeState, because _state starts as null.
    /// </summary>
    public void Init(State state)
    {
        _state = state;
        if (_state.onEnter != null)
        {
            _state.onEnter();
        }
    }
    public void Update()
    {
        if (_state.onUpdate != null)
        {
            _state.onUpdate();
        }
    }
    public void ChangeState(State state)
    {
        // A null target is ignored and the current state stays; changing to the same state reruns
        // its exit and enter.
        if (state == null)
        {
            return;
        }

        if (_state.onExit != null)
        {
            _state.onExit();
        }

        _state = state;

        if (_state.onEnter != null)
        {
            _state.onEnter();
        }
    }
}
