// Stand-in for Unity's animator controller asset: the small state machine that a scene gives an Animator.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public class State
        {
            public string name, trigger, whileBool, whileFloat;
            public float length, above;
            public List<(float time, string message)> events = new List<(float, string)>();
        }

        public class Layer
        {
            public string name, defaultState;
            public List<State> states = new List<State>();
        }

        public readonly List<Layer> layers = new List<Layer>();

        public RuntimeAnimatorController(string name) { this.name = name; }

        /// <summary>Adds a layer that rests in its default state.</summary>
        public RuntimeAnimatorController AddLayer(string layerName, string defaultState)
        {
            layers.Add(new Layer { name = layerName, defaultState = defaultState });
            return this;
        }

        /// <summary>On the last layer: the trigger leads to a state that lasts its length, sending its events (a message at a time), then back to the default.</summary>
        public RuntimeAnimatorController OnTrigger(string trigger, string state, float length, params (float time, string message)[] events)
        {
            layers[layers.Count - 1].states.Add(new State { name = state, trigger = trigger, length = length, events = new List<(float, string)>(events) });
            return this;
        }

        /// <summary>On the last layer: the state holds while the float parameter is above the value, its events repeating every length (a walk cycle's steps).</summary>
        public RuntimeAnimatorController WhileAbove(string parameter, float value, string state, float length, params (float time, string message)[] events)
        {
            layers[layers.Count - 1].states.Add(new State { name = state, whileFloat = parameter, above = value, length = length, events = new List<(float, string)>(events) });
            return this;
        }

        /// <summary>On the last layer: the state holds while the bool parameter is true.</summary>
        public RuntimeAnimatorController WhileBool(string parameter, string state)
        {
            layers[layers.Count - 1].states.Add(new State { name = state, whileBool = parameter });
            return this;
        }
    }
}
