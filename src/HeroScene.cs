using UnityEngine;

/// <summary>
/// Script of the Hero scene: opens the surface chosen before the scene was loaded.
/// </summary>
public class HeroScene : MonoBehaviour
{
    public static EPetSurfaceEnum s_currentSurfaceType = EPetSurfaceEnum.HERO_LIST_SURFACE;
    public GameObject m_heroListSurface;
    public GameObject m_heroDetailSurface;

    void Start()
    {
        bool detail = s_currentSurfaceType == EPetSurfaceEnum.HERO_DETAIL_SURFACE;
        m_heroDetailSurface.SetActive(detail);
        m_heroListSurface.SetActive(!detail);
        if (!detail)
        {
            GetComponent<HeroListSurface>().Init();
        }
    }

    public GameObject GetHeroListSurface()
    {
        return m_heroListSurface;
    }
}
