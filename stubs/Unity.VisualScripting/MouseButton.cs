// Stand-in for Unity's API, written for this project: Unity.VisualScripting's MouseButton.
namespace Unity.VisualScripting
{
    public enum MouseButton
    {
        Left = 0,
        Right = 1,
        Middle = 2
    }
}
