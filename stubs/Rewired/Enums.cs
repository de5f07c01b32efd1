// Stand-in for Rewired's enums ControllerType, AxisRange, Pole and InputActionType (Rewired's values).
namespace Rewired
{
    public enum ControllerType { Keyboard = 0 }

    public enum AxisRange { Full = 0, Positive = 1, Negative = 2 }

    public enum Pole { Positive = 0, Negative = 1 }

    public enum InputActionType { Axis = 0, Button = 1 }
}
