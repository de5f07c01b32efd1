// Stand-in for Rewired.InputAction: an action declared in the Rewired Input Manager.
namespace Rewired
{
    public class InputAction
    {
        public int id { get; }
        public string name { get; }
        public InputActionType type { get; }

        internal InputAction(int id, string name, InputActionType type)
        {
            this.id = id;
            this.name = name;
            this.type = type;
        }
    }
}
