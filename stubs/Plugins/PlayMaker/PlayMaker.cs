// Stand-in for PlayMaker (outside code no registry serves): only the members this project calls.
// A plain host: the state machine records the events it is sent.
using System;
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
    public class FsmEvent
    {
        public FsmEvent(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class Fsm
    {
        /// <summary>The events sent to this state machine, oldest first.</summary>
        public readonly List<FsmEvent> SentEvents = new List<FsmEvent>();

        /// <summary>Sends an event to the state machine; a null event is ignored.</summary>
        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent != null)
            {
                SentEvents.Add(fsmEvent);
            }
        }
    }

    /// <summary>An action of a state; its host sets Fsm and calls OnEnter/OnExit as the state is entered and left.</summary>
    public abstract class FsmStateAction
    {
        public Fsm Fsm { get; set; }

        public virtual void Reset()
        {
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnExit()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(string category)
        {
            Category = category;
        }

        public string Category { get; private set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute
    {
    }
}
