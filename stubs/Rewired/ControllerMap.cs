// Stand-in for Rewired.ControllerMap: one controller's bindings in one map category and layout.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public class ControllerMap
    {
        public ControllerType controllerType { get; }
        public int controllerId { get; }
        public bool enabled { get; set; } = true;
        internal readonly string categoryName, layoutName;
        internal readonly List<ActionElementMap> elementMaps = new List<ActionElementMap>();

        internal ControllerMap(ControllerType controllerType, int controllerId, string categoryName, string layoutName)
        {
            this.controllerType = controllerType;
            this.controllerId = controllerId;
            this.categoryName = categoryName;
            this.layoutName = layoutName;
        }

        public bool ContainsElementMap(int elementMapId) => GetElementMap(elementMapId) != null;
        public ActionElementMap GetElementMap(int elementMapId) => elementMaps.Find(e => e.id == elementMapId);
        public bool DeleteElementMap(int elementMapId) => elementMaps.RemoveAll(e => e.id == elementMapId) > 0;
        public IEnumerable<ActionElementMap> ElementMapsWithAction(int actionId) => elementMaps.FindAll(e => e.actionId == actionId);

        internal ActionElementMap Add(int actionId, KeyCode key, Pole contribution)
        {
            var e = new ActionElementMap(this, actionId, key, contribution);
            elementMaps.Add(e);
            return e;
        }

        internal ControllerMap Copy()
        {
            var m = new ControllerMap(controllerType, controllerId, categoryName, layoutName);
            foreach (ActionElementMap e in elementMaps) m.Add(e.actionId, e.keyCode, e.axisContribution);
            return m;
        }
    }
}
