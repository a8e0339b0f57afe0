// Stand-in for Unity's Animator, written from the game's calls.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the animator's parameters (by name hash) and the current state of each layer. The layers
    /// and their default states come from the controller (without one there is a single "Base Layer"
    /// in no state); every parameter is accepted; a trigger stays set until a state machine consumes it;
    /// Play sets a layer's state. Each frame a layer at rest enters a state whose trigger is set (consumed),
    /// whose bool is true or whose float is above its value (a set trigger also cuts a held bool or float
    /// state short); a trigger's state lasts its length, sending its events, a bool's or float's state
    /// holds while its condition does (a float's repeating its events every length); then the layer
    /// returns to its default state.
    /// </summary>
    public class Animator : Behaviour
    {
        // Persistent state (copied by Instantiate; the controller is an asset, so the copy shares it).
        [SerializeField] private RuntimeAnimatorController m_Controller;

        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private readonly HashSet<int> triggers = new HashSet<int>();

        /// <summary>Per layer: its name and the name of its current state (null until one is entered).</summary>
        private readonly List<string> layerNames = new List<string>();
        private readonly List<string> layerStates = new List<string>();
        private readonly List<float> stateTimes = new List<float>();
        private bool layersBuilt;

        /// <summary>The state machine asset; setting it puts every layer in its default state.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; layersBuilt = false; }
        }

        /// <summary>Unity's name hash: the CRC-32 (IEEE, as zlib) of the UTF-8 bytes, as an int.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return unchecked((int)~crc);
        }

        public void SetFloat(int id, float value)
        {
            floats[id] = value;
        }

        /// <summary>Moves the parameter towards value: a step of deltaTime / dampTime of the gap per call (all of it when dampTime is 0).</summary>
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            float current;
            floats.TryGetValue(id, out current);   // a parameter never set is 0
            if (dampTime <= 0f)
            {
                floats[id] = value;
                return;
            }
            float step = Math.Min(1f, Math.Max(0f, deltaTime / dampTime));
            floats[id] = current + (value - current) * step;
        }

        public void SetInteger(string name, int value)
        {
            ints[StringToHash(name)] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(StringToHash(name), out value) && value;
        }

        public void SetBool(string name, bool value)
        {
            bools[StringToHash(name)] = value;
        }

        public void SetBool(int id, bool value)
        {
            bools[id] = value;
        }

        public void SetTrigger(int id)
        {
            triggers.Add(id);
        }

        /// <summary>Enters stateName on layer 0 ("Layer.State" names the layer too).</summary>
        public void Play(string stateName)
        {
            BuildLayers();
            int layer = 0;
            string state = stateName;
            int dot = stateName != null ? stateName.LastIndexOf('.') : -1;
            if (dot >= 0)
            {
                int named = layerNames.IndexOf(stateName.Substring(0, dot));
                if (named >= 0) layer = named;
                state = stateName.Substring(dot + 1);
            }
            layerStates[layer] = state;
            stateTimes[layer] = 0f;
        }

        private void Update()
        {
            BuildLayers();
            if (m_Controller == null) return;
            for (int i = 0; i < m_Controller.layers.Count; i++)
            {
                RuntimeAnimatorController.Layer layer = m_Controller.layers[i];
                RuntimeAnimatorController.State state = layer.states.Find(s => s.name == layerStates[i]);
                // A set trigger leads from rest or from a held state; at rest a held state's condition leads too.
                RuntimeAnimatorController.State next = state != null && state.trigger != null ? null
                    : layer.states.Find(s => s.trigger != null ? triggers.Contains(StringToHash(s.trigger)) : state == null && Holds(s));
                if (next != null)
                {
                    if (next.trigger != null) triggers.Remove(StringToHash(next.trigger));
                    layerStates[i] = next.name;
                    stateTimes[i] = 0f;
                    continue;
                }
                if (state == null) continue;
                if (state.trigger == null && !Holds(state))
                {
                    layerStates[i] = layer.defaultState;
                    continue;
                }
                float before = stateTimes[i], after = before + Time.deltaTime;
                stateTimes[i] = after;
                foreach (var e in state.events)
                    if (e.time > before && e.time <= after) gameObject.SendMessage(e.message, SendMessageOptions.DontRequireReceiver);
                if (state.trigger == null) { if (after >= state.length) stateTimes[i] = after - state.length; }
                else if (after >= state.length && layerStates[i] == state.name) layerStates[i] = layer.defaultState;
            }
        }

        /// <summary>Whether a bool or float state's condition holds.</summary>
        private bool Holds(RuntimeAnimatorController.State state)
        {
            float value;
            return state.whileBool != null ? GetBool(state.whileBool) : floats.TryGetValue(StringToHash(state.whileFloat), out value) && value > state.above;
        }

        /// <summary>Disabling drops pending events and triggers and puts every layer back in its default state.</summary>
        private void OnDisable()
        {
            layersBuilt = false;
            triggers.Clear();
        }

        /// <summary>The state layerIndex is in: fullPathHash is the hash of "Layer name.State name".</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            BuildLayers();
            if (layerIndex < 0 || layerIndex >= layerStates.Count || layerStates[layerIndex] == null)
                return new AnimatorStateInfo();
            string state = layerStates[layerIndex];
            return new AnimatorStateInfo(StringToHash(layerNames[layerIndex] + "." + state), StringToHash(state));
        }

        /// <summary>Takes the layers from the controller (once per controller; a copy made by Instantiate builds its own).</summary>
        private void BuildLayers()
        {
            if (layersBuilt) return;
            layersBuilt = true;
            layerNames.Clear();
            layerStates.Clear();
            stateTimes.Clear();
            if (m_Controller != null)
            {
                foreach (RuntimeAnimatorController.Layer layer in m_Controller.layers)
                {
                    layerNames.Add(layer.name);
                    layerStates.Add(layer.defaultState);
                    stateTimes.Add(0f);
                }
            }
            if (layerNames.Count == 0)
            {
                layerNames.Add("Base Layer");
                layerStates.Add(null);
                stateTimes.Add(0f);
            }
        }

        // Inverse kinematics has nothing to drive without a skeleton: these calls change nothing.
        public void SetLookAtPosition(Vector3 lookAtPosition) { }

        public void SetLookAtWeight(float weight) { }

        public void SetLookAtWeight(float weight, float bodyWeight) { }
    }
}
