/*
 * Pointer event kinds with explicit values: Mouse is 0 and Touch is 1.
 */
namespace Rewired.Integration.UnityUI
{
	public enum PointerEventType {
		Mouse = 0,
		Touch = 1
	}
}
