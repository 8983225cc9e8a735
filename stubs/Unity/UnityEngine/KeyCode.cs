// Stand-in for Unity's UnityEngine.KeyCode: the keys that the scripts read.
namespace UnityEngine
{
    public enum KeyCode
    {
        Return = 13,
        KeypadEnter = 271
    }
}
