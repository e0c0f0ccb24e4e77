using UnityEngine;

/// <summary>
/// Hero-detail surface of the Hero scene: the hero to show and where its back button returns are
/// set before the scene loads.
/// </summary>
public class HeroDetailSurface : MonoBehaviour
{
    public static ushort s_currentHeroId;
    public static EPetSurfaceEnum s_heroDetailReturnState = EPetSurfaceEnum.MAIN_SCENE;
}
