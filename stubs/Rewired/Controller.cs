// Stand-in for Rewired's controller types (the input package is not on this machine): the
// keyboard and joysticks, told apart by the game through hardwareTypeGuid, and the arguments of
// the connection events.
using System;

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Joystick
    }

    public abstract class Controller
    {
        internal Controller(int id, string name, ControllerType type, Guid hardwareTypeGuid)
        {
            this.id = id;
            this.name = name;
            this.type = type;
            this.hardwareTypeGuid = hardwareTypeGuid;
        }

        internal readonly int id;
        internal readonly string name;
        internal readonly ControllerType type;

        public Guid hardwareTypeGuid { get; }
    }

    public sealed class Keyboard : Controller
    {
        internal Keyboard() : base(0, "Keyboard", ControllerType.Keyboard, Guid.Empty)
        {
        }
    }

    public sealed class Joystick : Controller
    {
        internal Joystick(int id, string name, Guid hardwareTypeGuid) : base(id, name, ControllerType.Joystick, hardwareTypeGuid)
        {
        }
    }

    public class ControllerStatusChangedEventArgs : EventArgs
    {
        internal ControllerStatusChangedEventArgs(Controller controller)
        {
            this.controller = controller;
        }

        public Controller controller { get; }
        public string name => controller.name;
        public int controllerId => controller.id;
        public ControllerType controllerType => controller.type;
    }
}
