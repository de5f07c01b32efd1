// Stand-in for Rewired.Player: actions read from UnityEngine.Input through the player's enabled keyboard maps.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public class Player
    {
        public int id { get; }
        public ControllerHelper controllers { get; }
        internal readonly List<ControllerMap> maps = new List<ControllerMap>();

        internal Player(int id)
        {
            this.id = id;
            controllers = new ControllerHelper(this);
        }

        public bool GetButton(string actionName) => AnyKey(actionName, null, Input.GetKey);
        public bool GetButtonDown(string actionName) => AnyKey(actionName, null, Input.GetKeyDown);
        public float GetAxisRaw(string actionName)
        {
            // Only keys are read, so this stub's axis is always -1, 0 or 1, and 0 when both poles
            // are held. Rewired also gives in-between values from joystick axes.
            return (AnyKey(actionName, Pole.Positive, Input.GetKey) ? 1f : 0f) - (AnyKey(actionName, Pole.Negative, Input.GetKey) ? 1f : 0f);
        }

        bool AnyKey(string actionName, Pole? pole, Func<KeyCode, bool> test)
        {
            InputAction action = ReInput.mapping.GetAction(actionName);
            if (action == null) return false;
            foreach (ControllerMap map in maps)
            {
                if (!map.enabled) continue;
                foreach (ActionElementMap e in map.elementMaps)
                    if (e.actionId == action.id && (pole == null || e.axisContribution == pole) && test(e.keyCode)) return true;
            }
            return false;
        }

        public class ControllerHelper
        {
            public MapHelper maps { get; }

            internal ControllerHelper(Player player) { maps = new MapHelper(player); }

            public class MapHelper
            {
                readonly Player player;

                internal MapHelper(Player player) { this.player = player; }

                /// <summary>Replaces the player's maps of that controller type with fresh copies of the defaults.</summary>
                public void LoadDefaultMaps(ControllerType controllerType)
                {
                    player.maps.RemoveAll(m => m.controllerType == controllerType);
                    foreach (ControllerMap map in ReInput.data.maps)
                        if (map.controllerType == controllerType) player.maps.Add(map.Copy());
                }

                public void SetMapsEnabled(bool state, string categoryName)
                {
                    foreach (ControllerMap map in player.maps)
                        if (map.categoryName == categoryName) map.enabled = state;
                }

                public ControllerMap GetMap(ControllerType controllerType, int controllerId, string categoryName, string layoutName)
                {
                    return player.maps.Find(m => m.controllerType == controllerType && m.controllerId == controllerId && m.categoryName == categoryName && m.layoutName == layoutName);
                }
            }
        }
    }
}
