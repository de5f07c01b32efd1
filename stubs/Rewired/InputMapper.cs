// Stand-in for Rewired.InputMapper: listens for the next key pressed and binds it to an action in a controller map.
using System;
using UnityEngine;

namespace Rewired
{
    public class InputMapper
    {
        public Options options { get; set; } = new Options();
        public event Action<InputMappedEventData> InputMappedEvent;
        public event Action<StoppedEventData> StoppedEvent;

        Context context;
        float startTime;
        int startFrame;

        public bool Start(Context mappingContext)
        {
            Stop();
            context = mappingContext;
            startTime = Time.realtimeSinceStartup;
            startFrame = Time.frameCount;
            ReInput.listening.Add(this);
            return true;
        }

        public void Stop()
        {
            if (!ReInput.listening.Remove(this)) return;
            StoppedEvent?.Invoke(new StoppedEventData());
        }

        public void RemoveAllEventListeners()
        {
            InputMappedEvent = null;
            StoppedEvent = null;
        }

        // Called once a frame while listening; keys already down in the frame that started it are ignored.
        internal void Poll()
        {
            if (options.timeout > 0 && Time.realtimeSinceStartup - startTime >= options.timeout)
            {
                Stop();
                return;
            }
            if (Time.frameCount == startFrame) return;
            InputAction action = ReInput.data.actions.Find(a => a.id == context.actionId);
            if (context.actionRange == AxisRange.Full && action.type == InputActionType.Axis && !options.allowButtonsOnFullAxisAssignment) return;
            foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            {
                // Only keyboard keys below KeyCode.Mouse0 are polled, so mouse and joystick
                // buttons are never bound. Rewired's InputMapper polls whatever controller the map
                // belongs to.
                if (key != KeyCode.None && key < KeyCode.Mouse0 && Input.GetKeyDown(key))
                {
                    Map(key);
                    return;
                }
            }
        }

        void Map(KeyCode key)
        {
            ControllerMap map = context.controllerMap;
            ActionElementMap target = context.actionElementMapToReplace;
            Pole pole = context.actionRange == AxisRange.Negative ? Pole.Negative : Pole.Positive;
            // Rewired's default conflict response: the key's other bindings in this map are replaced.
            map.elementMaps.RemoveAll(e => e.keyCode == key && e != target);
            if (target != null)
            {
                target.keyCode = key;
                target.axisContribution = pole;
            }
            else
            {
                target = map.Add(context.actionId, key, pole);
            }
            InputMappedEvent?.Invoke(new InputMappedEventData(target));
            Stop();
        }

        public class Options
        {
            public float timeout { get; set; } = 5f;
            public bool allowButtonsOnFullAxisAssignment { get; set; } = true;
        }

        public class Context
        {
            public int actionId { get; set; }
            public ControllerMap controllerMap { get; set; }
            public AxisRange actionRange { get; set; }
            public ActionElementMap actionElementMapToReplace { get; set; }
        }

        public class InputMappedEventData
        {
            public ActionElementMap actionElementMap { get; }

            internal InputMappedEventData(ActionElementMap actionElementMap) { this.actionElementMap = actionElementMap; }
        }

        public class StoppedEventData { }
    }
}
