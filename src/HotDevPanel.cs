/*
 * A development card that uses the DevPanel behavior unchanged.
 */
using UnityEngine;

public class HotDevPanel : DevPanel {
	public override void Init(CommandChannel channel, Dev dev){
		base.Init(channel, dev);
	}



	public override void OnDev()
    {
		base.OnDev();
	}

	
}
