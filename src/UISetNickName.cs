using System;
using UnityEngine;

/// <summary>
/// View of the nickname screen (SetNickName): the name input and the confirm button. The view
/// reports the typed name; SetNickNameModule checks and sends it.
/// </summary>
public class UISetNickName : BaseMono
{
    public Action<string> OnSetNameEvt;

    private UIInput _inputName;

    void Awake()
    {
        _inputName = GetSelfChildComponent<UIInput>("inputName");
        UIEventListener.Get(GetSelfChild("btnOk")).onClick = OnOkBtnClick;
    }

    private void OnOkBtnClick(GameObject btn)
    {
        if (OnSetNameEvt != null)
        {
            OnSetNameEvt(_inputName.value);
        }
    }
}
