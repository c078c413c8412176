/*
 * Upper-body action part whose Init runs the base setup and then calls setAction2 with an empty
 * name.
 */
using UnityEngine;

public class ActionPartUp_clear : ActionPartUp
{
	public ActionPartUp_clear(ActionPartControl_up _actionPartControl)
		: base(_actionPartControl)
	{
		
	}

	public override void Init(string _name)
	{
		base.Init(_name);
		setAction2("");
	}
}
