using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

// The tests share the static global, the screen and the clipboard.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays Unity's and PlayMaker's part: makes an action as the editor does and runs it in a state.</summary>
static class Host
{
    public static T NewAction<T>() where T : FsmStateAction
    {
        return (T)Fsm.NewAction(typeof(T));
    }

    /// <summary>Enters the state on the owner's FSM and runs frames until it ends, or up to 10 seconds.</summary>
    public static Fsm Run(FsmStateAction action, GameObject owner = null)
    {
        owner = owner ?? new GameObject("Owner");
        Fsm fsm = (owner.GetComponent<PlayMakerFSM>() ?? owner.AddComponent<PlayMakerFSM>()).Fsm;
        fsm.Enter(action);
        PlayerLoop.RunUntil(() => !fsm.IsRunning);
        return fsm;
    }
}
