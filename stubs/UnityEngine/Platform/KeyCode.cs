// Stand-in for the Unity engine: UnityEngine.KeyCode (the key codes the game and its host use, with Unity's numeric
// values).
namespace UnityEngine
{
    public enum KeyCode
    {
        Return = 13,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        P = 112,
        Mouse0 = 323,
    }
}
