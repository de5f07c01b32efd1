// Stand-in for Rewired.ActionElementMap: one binding of an action to a keyboard key (with its axis pole).
using System.Text.RegularExpressions;
using UnityEngine;

namespace Rewired
{
    public class ActionElementMap
    {
        static int nextId;
        public int id { get; } = nextId++;
        public int actionId { get; }
        public KeyCode keyCode { get; internal set; }
        public Pole axisContribution { get; internal set; }
        public ControllerMap controllerMap { get; }

        /// <summary>The key's name as Rewired's keyboard shows it ("Left Shift", "1", "None").</summary>
        public string elementIdentifierName => keyCode >= KeyCode.Alpha0 && keyCode <= KeyCode.Alpha9
            ? (keyCode - KeyCode.Alpha0).ToString()
            : Regex.Replace(keyCode.ToString(), "(?<=[a-z0-9])(?=[A-Z])", " ");

        internal ActionElementMap(ControllerMap controllerMap, int actionId, KeyCode keyCode, Pole axisContribution)
        {
            this.controllerMap = controllerMap;
            this.actionId = actionId;
            this.keyCode = keyCode;
            this.axisContribution = axisContribution;
        }

        /// <summary>A key shows in the Positive or Negative field of its pole; keys never fill a Full-axis field.</summary>
        public bool ShowInField(AxisRange fieldAxisRange)
        {
            if (fieldAxisRange == AxisRange.Positive) return axisContribution == Pole.Positive;
            return fieldAxisRange == AxisRange.Negative && axisContribution == Pole.Negative;
        }
    }
}
