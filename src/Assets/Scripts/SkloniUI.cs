/*
 * Slides the attached UI panel to the right to hide it and back to the left to show it; PomeriUI
 * flips UIvidljiv and starts the matching coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkloniUI : MonoBehaviour
{
    private bool UIvidljiv=true;
    public void PomeriUI()
    {
        if (UIvidljiv)
        {
            UIvidljiv = false;
            
            StartCoroutine(PomeriDesno());
        }
        else
        {
            if (!UIvidljiv)
            {
                UIvidljiv = true;
                
                StartCoroutine(PomeriLevo());
            }
        }
    }

    IEnumerator PomeriLevo()
    {
        // 25 steps of 10 units move the panel 250 units, the same distance PomeriDesno moves it,
        // so each slide undoes the other.
        for (int i = 0; i < 25; i ++)
        {
            GetComponent<RectTransform>().anchoredPosition -= new Vector2(10f, 0f);
            yield return new WaitForSeconds(.0f);
        }
        
    }

    IEnumerator PomeriDesno()
    {
        for (int i = 0; i < 25; i++)
        {
            GetComponent<RectTransform>().anchoredPosition += new Vector2(10f, 0f);
            yield return new WaitForSeconds(.0f);
        }
    }
}
