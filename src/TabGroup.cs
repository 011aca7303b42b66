/*
 * Keeps a set of tabs in idle, hover or active looks and shows the settings page that matches the
 * selected tab. Buttons register through Subscribe. The first registration selects the list's
 * first entry and shows page 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TabGroup : MonoBehaviour
{

    [SerializeField]
    private List<TabButton> tabButtons;
    [SerializeField]
    private Sprite tabIdle;
    [SerializeField]
    private Sprite tabHover;
    [SerializeField]
    private Sprite tabActive;
    [SerializeField]
    private List<GameObject> pageSettings;

    private TabButton selectedTab;

    public void Subscribe(TabButton button)
    {
        if (tabButtons == null)
        {
            tabButtons = new List<TabButton>();
        }

        tabButtons.Add(button);

        if (selectedTab == null)
        {
            selectedTab = tabButtons[0];
            PageIndexButton(0);
            tabButtons[0].SetBack(tabActive);
        }
    }

    public void OnTabEnter(TabButton button)
    {
        ResetTabs();

        // The selected tab keeps its active look while hovered; any other tab gets the hover
        // sprite.
        if (selectedTab == null || button != selectedTab)
        {
            button.SetBack(tabHover);
        }
    }

    public void OnTabExit(TabButton button)
    {
        ResetTabs();
    }

    public void OnTabSelected(TabButton button)
    {
        selectedTab = button;
        ResetTabs();
        button.SetBack(tabActive);

        // The page shown is chosen by the tab's sibling position, so tabs must sit in the
        // hierarchy in the same order as pageSettings.
        int index = button.transform.GetSiblingIndex();

        PageIndexButton(index);
    }

    private void PageIndexButton(int index)
    {
        // Only the page at index stays active; an index past the end of the list hides all pages.
        for (int i = 0; i < pageSettings.Count; i++)
        {
            pageSettings[i].SetActive(i == index);
        }
    }

    public void ResetTabs()
    {
        foreach (var button in tabButtons)
        {
            if (selectedTab != null && button == selectedTab)
            {
                continue;
            }

            button.SetBack(tabIdle);
        }
    }

}
