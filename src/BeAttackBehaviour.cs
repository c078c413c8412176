/*
 * After base setup, gives the display a zero-gravity kinematic Rigidbody2D, reusing an existing
 * one, so physics never moves it.
 */
using UnityEngine;

public class BeAttackBehaviour : HitTestBehaviour
{
    public override void Init(CommandChannel channel, object info)
    {
        base.Init(channel, info);
        Rigidbody2D rigidBody2D = _display.GetComponent<Rigidbody2D>();
        if (rigidBody2D == null)
        {
            rigidBody2D = _display.AddComponent<Rigidbody2D>();
        }
        rigidBody2D.gravityScale = 0;
        rigidBody2D.isKinematic = true;
    }
}
