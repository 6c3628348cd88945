// Stand-in for Rewired's ReInput (the input package is not on this machine): one player (id 0)
// whose actions the host drives through HostPress/HostHold/HostRelease, and the controller list
// (keyboard always present, joysticks added by HostConnect) with its connection events.
using System;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        private static Player player0 = new Player();

        public static bool isReady => true;

        public static PlayerHelper players { get; } = new PlayerHelper();

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerPreDisconnectEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        public sealed class PlayerHelper
        {
            public Player GetPlayer(int playerId) => playerId == 0 ? player0 : null;
        }

        // Host: the action is down on the next frame and up on the one after.
        public static void HostPress(string action) => player0.Press(action);

        // Host: the action goes down on the next frame and stays down until HostRelease.
        public static void HostHold(string action) => player0.Hold(action);

        // Host: a held action goes up on the next frame.
        public static void HostRelease(string action) => player0.Release(action);

        // Host: kind is keyboard, xbox, playstation, switch or pad. A pad kind adds a joystick; the
        // keyboard is always there, so "keyboard" only makes it the active controller. Both raise
        // ControllerConnectedEvent.
        public static void HostConnect(string kind)
        {
            Controller controller;
            switch (kind.ToLowerInvariant())
            {
                case "keyboard":
                    controller = player0.controllers.Keyboard;
                    break;
                case "xbox":
                    controller = player0.controllers.AddJoystick("Xbox One Controller", "d74a350e-fe8b-4e9e-bbcd-efff16d34115");
                    break;
                case "playstation":
                    controller = player0.controllers.AddJoystick("Sony DualShock 4", "cd9718bf-a87a-44bc-8716-60a0def28a9f");
                    break;
                case "switch":
                    controller = player0.controllers.AddJoystick("Nintendo Switch Pro Controller", "521b808c-0248-4526-bc10-f1d16ee76bf1");
                    break;
                case "pad":
                    controller = player0.controllers.AddJoystick("Generic Gamepad", Guid.Empty.ToString());
                    break;
                default:
                    throw new ArgumentException("unknown controller kind: " + kind);
            }
            player0.controllers.lastActive = controller;
            Raise(ControllerConnectedEvent, new ControllerStatusChangedEventArgs(controller));
        }

        // Host: the last connected joystick leaves (nothing happens when only the keyboard is left).
        public static void HostDisconnect()
        {
            Player.ControllerHelper helper = player0.controllers;
            if (helper.joystickCount == 0)
            {
                return;
            }
            Joystick joystick = helper.Joysticks[helper.joystickCount - 1];
            var args = new ControllerStatusChangedEventArgs(joystick);
            Raise(ControllerPreDisconnectEvent, args);
            helper.RemoveJoystick(joystick);
            Raise(ControllerDisconnectedEvent, args);
        }

        // Each listener runs as game code does under the engine: an exception is logged and the
        // other listeners still run.
        private static void Raise(Action<ControllerStatusChangedEventArgs> handlers, ControllerStatusChangedEventArgs args)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Action<ControllerStatusChangedEventArgs> handler in handlers.GetInvocationList())
            {
                Engine.GuardPublic(() => handler(args));
            }
        }
    }
}
