/*
 * A follow movement, built with base argument zero, that marks itself active once Start has run.
 */
using UnityEngine;

public class Move_follow_AI : Move_follow
{
	bool _isActive = false;

	public Move_follow_AI () : base(0f)
	{
		
	}

	public bool isActive
	{
		get 
		{
			return _isActive;
		}set
		{
			_isActive = value;
		}
	}

	public override void Start ()
	{
		base.Start ();

		_isActive = true;
	}

}
