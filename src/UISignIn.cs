using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// View of the daily sign-in (SignIn): one goodsItem cell per day of the month's awards in the
/// grid ("day" + day, its signed mark spr_signed), the days signed so far, and the sign and close
/// buttons. SignInModule gives the rows and the sign-in count.
/// </summary>
public class UISignIn : BaseMono
{
    public Action onSignClick;
    public Action onCloseClick;

    private GameObject _grid;
    private UILabel _labCount;
    private List<GameObject> _cells = new List<GameObject>();
    private List<LoginawardData> _rows;

    void Awake()
    {
        _grid = GetSelfChild("grid");
        _labCount = GetSelfChildComponent<UILabel>("labCount");
        UIEventListener.Get(GetSelfChild("btnSign")).onClick = OnSignBtnClick;
        UIEventListener.Get(GetSelfChild("btnClose")).onClick = OnCloseBtnClick;
    }

    /// <summary>
    /// Builds one cell per row, in the order given.
    /// </summary>
    public void InitView(CommandChannel channel, List<LoginawardData> rows)
    {
        _rows = rows;
        for (int i = 0; i < rows.Count; i++)
        {
            GameObject cell = AddChild(_grid, "goodsItem");
            cell.name = "day" + rows[i].day;
            ShowGoodsItem(channel, cell, rows[i].itemID, rows[i].number);
            _cells.Add(cell);
        }
        _grid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// The days signed this month: the rows up to that day show their signed mark.
    /// </summary>
    public void SetSignCount(int count)
    {
        _labCount.text = count.ToString();
        for (int i = 0; i < _cells.Count; i++)
        {
            NGUITools.SetActive(GetChild(_cells[i], "spr_signed"), _rows[i].day <= count);
        }
    }

    private void OnSignBtnClick(GameObject btn)
    {
        if (onSignClick != null)
        {
            onSignClick();
        }
    }

    private void OnCloseBtnClick(GameObject btn)
    {
        if (onCloseClick != null)
        {
            onCloseClick();
        }
    }
}
