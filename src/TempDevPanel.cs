using UnityEngine;

/// <summary>
/// One development card (the TempDev prefab) for a Development row: its name, its image and
/// frame, and its crystal price. The card's develop button sends the development of that row;
/// the reply's items come back to Dev through viewitems_notify.
/// </summary>
public class TempDevPanel : DevPanel
{
    private DevelopmentData _data;

    public void Init(CommandChannel channel, Dev dev, DevelopmentData data)
    {
        base.Init(channel, dev);
        _data = data;
        _labelName.GetComponent<UILabel>().text = data.name;
        GetChildComponent<UILabel>(_goCost, "lbl_cost").text = data.price.ToString();
        SetUITexture(_img.GetComponent<UITexture>(), data.devIcon);
        SetUITexture(_bg.GetComponent<UITexture>(), data.devBg);
    }

    public override void OnDev()
    {
        base.OnDev();
        _channel.Net.HTTP_DO_DEVELOP(_data.id);
    }
}
