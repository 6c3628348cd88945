// Stand-in for Rewired's Player (the input package is not on this machine): button state per
// action name, counted in frames (UnityEngine.Time.frameCount), and the player's controllers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public class Player
    {
        // Frames at which each action went down and goes up (int.MaxValue while held).
        private readonly Dictionary<string, (int down, int up)> actions = new Dictionary<string, (int down, int up)>();
        private bool mapsEnabled = true;

        internal Player()
        {
            controllers = new ControllerHelper(this);
        }

        public ControllerHelper controllers { get; }

        public bool GetButton(string actionName)
        {
            int frame = Time.frameCount;
            return TryGet(actionName, out var s) && s.down <= frame && frame < s.up;
        }

        public bool GetButtonDown(string actionName)
        {
            return TryGet(actionName, out var s) && s.down == Time.frameCount;
        }

        public bool GetButtonUp(string actionName)
        {
            return TryGet(actionName, out var s) && s.up == Time.frameCount;
        }

        public bool GetAnyButtonDown()
        {
            if (!mapsEnabled)
            {
                return false;
            }
            foreach (var s in actions.Values)
            {
                if (s.down == Time.frameCount)
                {
                    return true;
                }
            }
            return false;
        }

        private bool TryGet(string actionName, out (int down, int up) state)
        {
            state = default;
            return mapsEnabled && actions.TryGetValue(actionName, out state);
        }

        /// <summary>
        /// Press, Hold and Release are not part of Rewired, where button state comes from
        /// controller input; here they script that state, and it takes effect from the next frame.
        /// </summary>
        internal void Press(string action)
        {
            int next = Time.frameCount + 1;
            actions[action] = (next, next + 1);
        }

        internal void Hold(string action)
        {
            int next = Time.frameCount + 1;
            if (actions.TryGetValue(action, out var s) && s.up == int.MaxValue)
            {
                return;
            }
            actions[action] = (next, int.MaxValue);
        }

        internal void Release(string action)
        {
            if (actions.TryGetValue(action, out var s) && s.up == int.MaxValue)
            {
                actions[action] = (s.down, Math.Max(Time.frameCount + 1, s.down + 1));
            }
        }

        public sealed class ControllerHelper
        {
            private readonly List<Joystick> joysticks = new List<Joystick>();
            private int nextJoystickId;
            internal Controller lastActive;

            internal ControllerHelper(Player player)
            {
                maps = new MapHelper(player);
                Keyboard = new Keyboard();
                lastActive = Keyboard;
            }

            public MapHelper maps { get; }

            public Keyboard Keyboard { get; }

            public int joystickCount => joysticks.Count;

            public IList<Joystick> Joysticks => joysticks.AsReadOnly();

            public Controller GetLastActiveController() => lastActive;

            /// <summary>
            /// AddJoystick and RemoveJoystick are not Rewired calls; here they mimic a controller
            /// being plugged in or out, with ids counted up from zero.
            /// </summary>
            internal Joystick AddJoystick(string name, string hardwareGuid)
            {
                var joystick = new Joystick(nextJoystickId++, name, new Guid(hardwareGuid));
                joysticks.Add(joystick);
                return joystick;
            }

            internal void RemoveJoystick(Joystick joystick)
            {
                joysticks.Remove(joystick);
                if (lastActive == joystick)
                {
                    lastActive = joysticks.Count > 0 ? joysticks[joysticks.Count - 1] : Keyboard;
                }
            }

            public sealed class MapHelper
            {
                private readonly Player player;

                internal MapHelper(Player player)
                {
                    this.player = player;
                }

                // With all maps off, every action reads as not pressed.
                public void SetAllMapsEnabled(bool state)
                {
                    player.mapsEnabled = state;
                }
            }
        }
    }
}
