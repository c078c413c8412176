/*
 * A follow movement built with base argument zero whose Update only calls the base.
 */
using UnityEngine;

public class Move_followToTarget : Move_follow
{
    public Move_followToTarget() : base(0f)
    {

    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
    }

}
