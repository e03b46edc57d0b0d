// Stand-in for PlayMaker (HutongGames.PlayMaker): the base of an action, the Fsm variables its fields
// hold, the attributes the actions carry, and an FSM of one state that runs an action as PlayMaker runs a
// state: OnEnter, then OnUpdate every frame until the action finishes or sends an event, which ends the
// state. PlayMakerFSM drives it from the frames on its GameObject, which is the FSM's owner.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public abstract class FsmStateAction
    {
        public Fsm Fsm { get; internal set; }
        public bool Finished { get; internal set; }

        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }

        public void Finish() { Finished = true; }
    }

    public class Fsm
    {
        FsmStateAction action;

        public GameObject Owner { get; set; }

        /// <summary>The event that ended the state, or null.</summary>
        public FsmEvent LastEvent { get; private set; }

        public bool IsRunning { get { return action != null && !action.Finished && LastEvent == null; } }

        public void Enter(FsmStateAction stateAction)
        {
            action = stateAction;
            LastEvent = null;
            stateAction.Fsm = this;
            stateAction.Finished = false;
            stateAction.OnEnter();
        }

        public void Update()
        {
            if (IsRunning)
                action.OnUpdate();
        }

        /// <summary>
        /// What PlayMaker's editor does when an action is added to a state: Reset, then a new variable
        /// for every field left empty, and an event named after its field for every event.
        /// </summary>
        public static FsmStateAction NewAction(Type actionType)
        {
            FsmStateAction stateAction = (FsmStateAction)Activator.CreateInstance(actionType);
            stateAction.Reset();
            foreach (FieldInfo field in actionType.GetFields())
            {
                if (field.FieldType == typeof(FsmEvent))
                    field.SetValue(stateAction, new FsmEvent(field.Name));
                else if (field.FieldType.Namespace == typeof(Fsm).Namespace && field.GetValue(stateAction) == null)
                    field.SetValue(stateAction, Activator.CreateInstance(field.FieldType));
            }
            return stateAction;
        }

        /// <summary>An FsmOwnerDefault names the FSM's owner.</summary>
        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            return ownerDefault == null ? null : Owner;
        }

        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent != null && IsRunning)
                LastEvent = fsmEvent;
        }
    }

    public class PlayMakerFSM : MonoBehaviour
    {
        public Fsm Fsm = new Fsm();

        void Awake() { Fsm.Owner = gameObject; }

        void Update() { Fsm.Update(); }
    }

    public class FsmEvent
    {
        public FsmEvent(string name) { Name = name; }
        public string Name { get; }
    }

    public class FsmOwnerDefault { }

    public abstract class NamedVariable<T>
    {
        public T Value { get; set; }
        public bool UseVariable { get; set; }

        public override string ToString() { return Convert.ToString(Value, CultureInfo.InvariantCulture); }
    }

    public class FsmString : NamedVariable<string>
    {
        public FsmString() { Value = string.Empty; }
        public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
    }

    public class FsmInt : NamedVariable<int>
    {
        public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
    }

    public class FsmFloat : NamedVariable<float>
    {
        public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
    }

    public class FsmBool : NamedVariable<bool>
    {
        public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
    }

    public class FsmColor : NamedVariable<Color> { }
    public class FsmVector2 : NamedVariable<Vector2> { }
    public class FsmVector3 : NamedVariable<Vector3> { }
    public class FsmGameObject : NamedVariable<GameObject> { }

    public enum ActionCategory { Application, Vector3 }
    public enum UIHint { Variable }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(string category) { }
        public ActionCategoryAttribute(ActionCategory category) { }
    }

    public class TooltipAttribute : Attribute { public TooltipAttribute(string text) { } }
    public class RequiredFieldAttribute : Attribute { }
    public class UIHintAttribute : Attribute { public UIHintAttribute(UIHint hint) { } }
    public class ActionSectionAttribute : Attribute { public ActionSectionAttribute(string section) { } }
}
