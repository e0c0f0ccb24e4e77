using UnityEngine;

/// <summary>
/// Tutorial driver on the "MainLogic" object: shows the guide panel for the role's current big and
/// small step while the guide is on.
/// </summary>
public class NewbieGuide : MonoBehaviour
{
    public GameObject m_guidePanel;

    public void StartNewbieGuide()
    {
        CharBase myBase = GlobalRef.s_ri.m_myBase;
        m_guidePanel.SetActive(myBase.bOpenNewbieGuide);
        m_guidePanel.transform.FindChild("lbl_step").GetComponent<UILabel>().text = (byte)myBase.newbieGuideBigStep + "-" + (byte)myBase.newbieGuideSmallStep;
    }
}
