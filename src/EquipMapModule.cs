/*
 * Preloads four resources when built; Init then requests the "EguipMap" object on the UI layer,
 * and its callback attaches an EquipMapMono sharing this module's channel.
 */
using UnityEngine;

public class EquipMapModule : BaseModule {

    private GameObject equipMap;

    public EquipMapModule(CommandChannel c) : base(c) {
        StartPreLoad(new string[] { "EguipMap", "EquipMapTypeItem", "EquipType", "EquipItem" });
    }

    public override void Destroy()
    {
        Object.DestroyObject(equipMap);
    }

    public override void Init()
    {
        AddChild("EguipMap", EquipMapInstComplete, LayerType.LAYER_UI);
    }

    private void EquipMapInstComplete(GameObject obj) {
        // Stored so Destroy removes this same instance.
        equipMap = obj;
        EquipMapMono mono = equipMap.AddComponent<EquipMapMono>();
        mono.SetChannel(channel);
    }
}
