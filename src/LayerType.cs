/// <summary>
/// The UI layer a panel goes under (PanelManager).
/// </summary>
public enum LayerType
{
    LAYER_NONE,
    LAYER_UI,
    LAYER_ALERT,
    LAYER_MESSAGE,
    LAYER_EFFECT,
    LAYER_ROOT,
}
