/*
 * Drives an equipment screen that shows either the EquipInfo view or the EquipUP view, each run by
 * its own mono that receives the channel and this module. The constructor preloads both prefabs
 * and a sprite resource. On the first Init, while the item business flag is unset, Init sets the
 * flag and opens the upgrade view; later calls open the info view. ShowUpPannel destroys any info
 * view before adding the upgrade view, and Destroy releases both.
 */
using UnityEngine;

public class EquipInfoModule : BaseModule
{
    private GameObject equipInfo;
    private GameObject equipUp;

    public EquipInfoModule(CommandChannel c)
        : base(c)
    {
        StartPreLoad("EquipInfo", "EquipUP", "EquipUp_spr_item");
    }

    public override void Destroy()
    {
        NGUITools.Destroy(equipInfo);
        equipInfo = null;
        NGUITools.Destroy(equipUp);
        equipUp = null;
    }

    public override void Init()
    {
        ItemBusinessObject item = channel.PostCommand("getBusiness", "item")as ItemBusinessObject;    
        if (item.isShowEquipInfo)
        {
            AddChild("EquipInfo", UIInstComplete);
        }
        else
        {
            item.isShowEquipInfo = true;
            ShowUpPannel();
        
        }
    }

    private void UIInstComplete(GameObject obj)
    {
        equipInfo = obj;
        EquipInfoMono ei = equipInfo.AddComponent<EquipInfoMono>();
        ei.SetChannel(channel, this);
    }

    public void ShowUpPannel()
    {
        if (equipInfo != null)
        {
            NGUITools.Destroy(equipInfo);
            equipInfo = null;
        }
        AddChild("EquipUP", EquipUpInstComplete);

    }

    private void EquipUpInstComplete(GameObject obj)
    {
        equipUp = obj;
        EquipUpMono eui = equipUp.AddComponent<EquipUpMono>();
        eui.SetChannel(channel, this);
    }

}
