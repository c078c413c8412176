/*
 * Rotates a textured circle toward a target angle. It first spins backwards at ten times the
 * speed, then after a computed delay snaps to an offset angle and turns forward at normal speed.
 * The direction is fixed by the Rotate component's starting velocity. Each frame it feeds the
 * world z angle to the material's _Theta and toggles the texture to force a redraw.
 */
using UnityEngine;
public class TimeCircle : MonoBehaviour
{
    private UITexture uiTex;
    private Rotate rotator;
    private bool isrot;
    private float targetangle;
    private float targetvelocity;
    private float currentangle;

    private float doRotaAngle;

    private float sign = 1.0f;//区分电视自己是顺时针转，还是逆时针转

    public void Init()
    {
        if (rotator == null)
        {
            rotator = GetComponent<Rotate>();
            sign = Mathf.Sign(rotator.angleVelocity);
            uiTex = GetComponent<UITexture>();
            // Copies the material so each circle's _Theta is set independently.
            uiTex.material = new Material(uiTex.material);
            isrot = false;
        }
    }


    public void StartRotate(float angle, float velocity)
    {
        Init();
        currentangle = transform.localRotation.eulerAngles.z;
        targetangle = angle;
        targetvelocity = velocity;
        opporot(angle, velocity);
    }

    void Update()
    {
        // 每一帧调用刷新一次纹理（不知道为什么，图片变更后，第一帧不会刷新，后面会）
        uiTex.material.SetFloat("_Theta", transform.rotation.eulerAngles.z);
        uiTex.enabled = false;
        uiTex.enabled = true;
    }

    public void opporot(float angle, float velocity)
    {
        transform.localRotation = Quaternion.Euler(0, 0, 0);

        // The rotation was just reset, so distan is 0 and camin equals the target angle. With
        // angle 30 and velocity 7.5, t = 30/82.5 ≈ 0.36 s and doRotaAngle ≈ 27.3.
        float distan = transform.localRotation.eulerAngles.z;

        float camin = (targetangle - distan);

        float t = camin / (velocity * 11);

        rotator.angleVelocity = (velocity * sign) * (-10);
        Invoke("dorotation", t);

        doRotaAngle = angle/velocity - t;
        doRotaAngle = doRotaAngle * velocity;

    }

    public void dorotation()
    {
        rotator.angleVelocity = (targetvelocity * sign);
        transform.localRotation = Quaternion.Euler(0, 0, (-doRotaAngle) * sign);
    }
}
