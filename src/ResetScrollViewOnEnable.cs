/*
 * Each time it is enabled, moves the scroll bar back to its start, then waits until the end of the
 * frame and recomputes the anchors of every level button sprite that LevelselectManager lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResetScrollViewOnEnable : MonoBehaviour
{
    private UIScrollBar SelfScrollBar;

    private void Awake()
    {
        SelfScrollBar = GetComponent<UIScrollBar>();
    }

    void OnEnable()
    {
        SelfScrollBar.value = 0.0f;
        StartCoroutine( UpdateButtonWidgets() );
    }

    IEnumerator UpdateButtonWidgets()
    {
        yield return new WaitForEndOfFrame();
        List<UISprite> ButtonWidgets = LevelselectManager.Instance.LevelButtonSprites;
        for( int i = 0; i < ButtonWidgets.Count; i++ )
        {
            ButtonWidgets[ i ].UpdateAnchors();
        }
    }
}
