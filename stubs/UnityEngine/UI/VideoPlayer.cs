// Stand-in for the Unity engine: UnityEngine.Video.VideoPlayer (placeholder; the game uses no member).
namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
    }
}
