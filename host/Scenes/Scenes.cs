// What Unity's scene files would hold, built in code: one builder per scene name.
using Rewired;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Clears the builder table first, so each Session starts with exactly these five scenes.
        /// </summary>
        public static void Register()
        {
            Engine.scenes.Clear();
            Add("Menu", BuildMenu);
            Add("Load", BuildLoad);
            Add("Main", BuildMain);
            Add("Dead", BuildDead);
            Add("EndProlog", BuildEndProlog);
        }

        /// <summary>The Rewired Input Manager of the scenes: the actions and the default keyboard
        /// maps, then the bindings the player saved.</summary>
        public static void ConfigureInput()
        {
            // Action ids follow this code: Horizontal is 0, Vertical is 1, and the buttons take 2
            // onward in array order, so Run is 2 and Skip is 12.
            var data = new InputManagerData();
            string[] buttons = { "Run", "AlwaysRun", "BuildingMode", "FightMode", "CameraRight", "CameraLeft", "Inventory", "Journal", "Help", "Map", "Skip" };
            data.Action(0, "Horizontal", InputActionType.Axis).Action(1, "Vertical", InputActionType.Axis);
            for (int i = 0; i < buttons.Length; i++) data.Action(i + 2, buttons[i], InputActionType.Button);
            // Each axis pair lists the negative key first, so S is Vertical Negative and W is
            // Positive; the map categories Default, UI and Tutorial are the ones Session.ActionKey
            // searches, in that order.
            data.Axis("Default", "Horizontal", KeyCode.A, KeyCode.D).Axis("Default", "Vertical", KeyCode.S, KeyCode.W)
                .Axis("Default", "Horizontal", KeyCode.LeftArrow, KeyCode.RightArrow).Axis("Default", "Vertical", KeyCode.DownArrow, KeyCode.UpArrow)
                .Button("Default", "Run", KeyCode.LeftShift).Button("Default", "AlwaysRun", KeyCode.R)
                .Button("Default", "BuildingMode", KeyCode.B).Button("Default", "FightMode", KeyCode.G)
                .Button("Default", "CameraRight", KeyCode.X).Button("Default", "CameraLeft", KeyCode.Q)
                .Button("UI", "Inventory", KeyCode.I).Button("UI", "Journal", KeyCode.J).Button("UI", "Help", KeyCode.H)
                .Button("UI", "Map", KeyCode.M).Button("Tutorial", "Skip", KeyCode.Space);
            ReInput.Configure(data);
        }

        /// <summary>
        /// Registering a name again replaces its builder.
        /// </summary>
        static void Add(string name, System.Action build) => Engine.scenes[name] = build;
    }
}
