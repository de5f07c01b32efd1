// Stand-in for Rewired.ReInput: Rewired's entry point (players, mapping, userDataStore), plus the host-facing Configure.
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired.Data;

namespace Rewired
{
    public static class ReInput
    {
        internal static InputManagerData data = new InputManagerData();
        internal static Player player = new Player(0);
        internal static readonly List<InputMapper> listening = new List<InputMapper>();

        public static PlayerHelper players { get; } = new PlayerHelper();
        public static MappingHelper mapping { get; } = new MappingHelper();
        public static UserDataStore userDataStore { get; } = new UserDataStore();
        public static bool isReady { get; private set; }

        static ReInput()
        {
            // Listening input mappers look for a pressed key once a frame, as Rewired's own update does.
            Engine.endOfFrame += () =>
            {
                foreach (InputMapper m in listening.ToArray())
                {
                    try { m.Poll(); }
                    catch (Exception e) { Engine.Fail(e, null, "InputMapper"); }
                }
            };
        }

        /// <summary>Host side, not Rewired's API: starts Rewired afresh with what the scene's Rewired Input
        /// Manager holds (actions, player 0's default keyboard maps), then loads the saved bindings.</summary>
        public static void Configure(InputManagerData managerData)
        {
            listening.Clear();
            data = managerData;
            player = new Player(0);
            player.controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
            userDataStore.Load();
            isReady = true;
        }

        public class PlayerHelper
        {
            public Player GetPlayer(int playerId) => playerId == player.id ? player : null;
        }

        public class MappingHelper
        {
            public InputAction GetAction(string actionName) => data.actions.Find(a => a.name == actionName);
        }
    }
}
