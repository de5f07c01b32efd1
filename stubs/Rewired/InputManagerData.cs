// Host-facing, not Rewired's API: what a scene's Rewired Input Manager holds (actions and player 0's
// default keyboard maps by category and layout), handed to ReInput.Configure.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public class InputManagerData
    {
        internal readonly List<InputAction> actions = new List<InputAction>();
        internal readonly List<ControllerMap> maps = new List<ControllerMap>();

        public InputManagerData Action(int id, string name, InputActionType type)
        {
            actions.Add(new InputAction(id, name, type));
            return this;
        }

        /// <summary>Binds a key to an action in the keyboard map of that category and layout.</summary>
        public InputManagerData Button(string category, string action, KeyCode key, string layout = "Default")
        {
            return Bind(category, layout, action, key, Pole.Positive);
        }

        /// <summary>Binds an axis action's negative and positive keys in the keyboard map of that category and layout.</summary>
        public InputManagerData Axis(string category, string action, KeyCode negative, KeyCode positive, string layout = "Default")
        {
            return Bind(category, layout, action, negative, Pole.Negative).Bind(category, layout, action, positive, Pole.Positive);
        }

        InputManagerData Bind(string category, string layout, string action, KeyCode key, Pole pole)
        {
            InputAction a = actions.Find(x => x.name == action) ?? throw new ArgumentException("Undeclared Rewired action " + action);
            ControllerMap map = maps.Find(m => m.categoryName == category && m.layoutName == layout);
            if (map == null) maps.Add(map = new ControllerMap(ControllerType.Keyboard, 0, category, layout));
            map.Add(a.id, key, pole);
            return this;
        }
    }
}
