/*
 * Runs the shop's tabbed window. One frame is visible at a time, some tabs are locked during
 * certain tutorial steps, and everything is hidden on close or deactivation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopUpgradeUI : MonoBehaviour
{
    public List<GameObject> Frames;
    public List<Button> tabs;
    
    public void Reset()
    {
        // At tutorial step 0, both tutorial UIs 2 and 1 are set, with 1 last, before tab 0 opens.
        if (AF.User.tutorial == 0)
        {
            AF.MC.SetTutorUI(2);
            AF.MC.SetTutorUI(1);
        }
        SetTab(0);
        

    }

    public void SetTab(int i)
    {
        foreach (GameObject block in Frames)
        {
            block.SetActive(false);
        }

        foreach (Button bt in tabs)
        {
            bt.interactable = true;
        }

        // The open tab is made non-interactable so it can't be pressed again. During tutorial
        // steps 0, 2 and 3, tab 1 is locked whichever tab is open.
        Frames[i].SetActive(true);
        tabs[i].interactable = false;

        int tutor = AF.User.tutorial;

        if (tutor == 0 || tutor == 2 || tutor == 3)
        {
            tabs[1].interactable = false;
        }
    }

    public void close()
    {
        foreach (GameObject block in Frames)
        {
            block.SetActive(false);
        }
        AF.UI_s.Shop_new.SetActive(false);

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// This repeats close's cleanup, so hiding this object from elsewhere, as Shop_item_purchase
    /// does, still hides the frames and Shop_new.
    /// </summary>
    void OnDisable()
    {
        foreach (GameObject block in Frames)
        {
            block.SetActive(false);
        }
        AF.UI_s.Shop_new.SetActive(false);
    }
}
