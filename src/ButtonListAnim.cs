/*
 * Plays the entry animation for a menu's buttons on start: each button tweens in from 100 units to
 * its left and from zero alpha, staggered by 0.2 seconds per index. When roomBtnList has entries,
 * the button at index 1 is replaced by one tween over that whole list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonListAnim : MonoBehaviour
{
    /// <summary>
    /// 按钮列表
    /// </summary>
    public List<GameObject> buttonlist;
    /// <summary>
    /// 背景列表
    /// </summary>
	public List<GameObject> backgroundList;

    public List<GameObject> roomBtnList;

    private List<GameObject> buttonDownList = new List<GameObject>();
    private List<GameObject> backgroundDownList = new List<GameObject>();

    void Start()
    {
        for (int i = 0; i < buttonlist.Count; i++)
        {
            if (roomBtnList.Count == 0)
            {
                // Example: index 3 waits 3 × 0.2 = 0.6 s, then slides 100 units right to its
                // placed x while fading in.
                TweenManager.From(buttonlist[i], 0.5f, i * 0.2f,
                new Dictionary<string, float>(){
                {"x", buttonlist[i].transform.localPosition.x - 100},
                {"alpha", 0f}
                });
            }
            else
            {
                if (i != 1)
                {
                    TweenManager.From(buttonlist[i], 0.5f, i * 0.2f,
                    new Dictionary<string, float>(){
                        {"x", buttonlist[i].transform.localPosition.x - 100},
                        {"alpha", 0f}
                    });
                }
                else
                {
                    // Slot 1 animates the roomBtnList group instead of buttonlist[1], starting 500
                    // units left of button 1's x, over 0.6 s with a fixed 0.2 s delay.
                    TweenManager.From(roomBtnList, 0.6f, 0.2f, 0,
                   new Dictionary<string, float>()
                  {
                         {"x", buttonlist[1].transform.localPosition.x - 500},
                        {"alpha", 0f}
                   });
                }
            }         
        }
    }
}
