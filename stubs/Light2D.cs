// Stand-in for the Light2D lighting asset (not its code): the components the scripts set. It
// draws no light; each keeps the colour it is given, and the system can be switched off.
namespace Light2D
{
    public sealed class LightingSystem : UnityEngine.MonoBehaviour { }

    public sealed class LightSprite : UnityEngine.MonoBehaviour { public UnityEngine.Color Color = UnityEngine.Color.white; }

    public sealed class LightObstacleSprite : UnityEngine.MonoBehaviour { public UnityEngine.Color Color = UnityEngine.Color.white; }
}
