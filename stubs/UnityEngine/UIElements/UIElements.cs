// Stand-in for UnityEngine.UIElements: the scripts import the namespace and use none of its
// types; one type keeps the namespace present.
namespace UnityEngine.UIElements
{
    public class VisualElement { }
}
