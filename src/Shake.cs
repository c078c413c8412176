/*
 * Computes a decaying back-and-forth offset that other objects read through offsetX, offsetY and
 * offsetZ. It moves nothing itself. SetShake starts a shake, and Update calls Shaking each frame,
 * which steps once every frameInterval frames and flips the sign on each step. Speed drops by
 * dampingValue after each negative swing. The shake stops when speed falls below that step or
 * after maxTime seconds.
 */
using UnityEngine;
using System;

public class Shake : MonoBehaviour
{
	/// <summary>
	/// 振幅.
	/// </summary>
	public float amplitude = 4.0f;
    
    /// <summary>
    /// 频率.
    /// </summary>
    public float frequency = 20.0f;
    
    /// <summary>
    /// 阻尼频率.
    /// </summary>
    public float damping = 0.8f;

    /// <summary>
    /// 阻尼间隔.
    /// </summary>
    public float dampingValue = 0.8f;

	/// <summary>
	/// 震荡级别.
	/// </summary>
	public int Level = 0;
    
    /// <summary>
    /// 震动次数.
    /// </summary>
    public int Times = 0;
    
    //震动方向
    //1 - 水平
    //2 - 垂直
    //3 - 随机(含纵深)
    //4 - 水平和垂直
    public int Direction = 0;
    protected float A = 0f;
    protected float T = 1f;
    private float _timeDx = 0f;
    private float _shakeTime;
    private float _startTime;
    private int speedSign = 1;
    private float frameInterval = 1;
    protected bool Horizon = false;
    protected bool Vertical = false;
    protected bool Depth = false;
    private float _reduceRatio = 0.0f;
    public float rate = 0.5f;   //减速率
    private int times = 0; //震动次数
    private float speed = 0.0f; //移动速度
    private int counter = 0;
    private Vector3 offset = new Vector3();
    private float timerCounter = 0.0f;
    private float maxTime = 1.0f;

    
    /// <summary>
    /// 设置震屏
    /// </summary>
    /// <param name="amplitude">振幅</param>
    /// <param name="times">震动次数</param>
    /// <param name="shakeDir">1:H,2:V,3:R,4:H+V</param>
    /// <param name="frequency">震动时间，后续计算会随FPS不同有差异</param>
    public void  SetShake(float amplitude , int times , int shakeDir , float frequency)
    {

        // Restarts the one-second limit checked in Shaking.
        timerCounter = 0.0f;

        // Amplitude and times are stored as absolute values, while dampingValue is the absolute
        // value of their quotient: amplitude 4 with times 4 gives a step of 1.
        this.amplitude = Mathf.Abs(amplitude);
        this.times = Mathf.Abs(times);
        this.Direction = shakeDir;
        this.frequency = frequency;
        this.dampingValue = Mathf.Abs( amplitude / times );
        // Speed is only reset when the running shake is weaker than the new amplitude. A weak
        // shake requested during a strong one keeps the current speed and only adopts the new
        // damping and frequency.
        if (Math.Abs(speed) < amplitude)
        {
            speed = this.amplitude;
            speedSign = 1;
        }
        counter = 0;
        // Offsets change once every frameInterval frames: a target of 60 fps with frequency 20
        // gives 3. Unity's default target frame rate of -1 makes the interval negative, so every
        // frame then updates.
        frameInterval = Application.targetFrameRate / frequency;

        // Values other than 1 to 4 leave the axis flags from the previous call.
        switch (Direction)
        {
            case 1:
                Horizon = true;
                Vertical = false;
                Depth = false;
                break;
            case 2:
                Horizon = false;
                Vertical = true;
                Depth = false;
                break;
            case 3:
                Horizon = false;
                Vertical = false;
                Depth = true;
                break;
            case 4:
                GetRandomDirection();
                break;
            default:
                break;
        }
    }

    public void Update()
    {
        Shaking();
    }

    public bool isShaking
    {
        get { return speed != 0; }
    }

    private void Shaking()
    {
        if (speed == 0)
            return;

        timerCounter += Time.deltaTime;
        if(timerCounter > maxTime)
        {
            speed = 0;
            offset.x = offset.y = offset.z = 0;
            return;
        }

        counter ++;
        if(counter < frameInterval)
            return;
        
        counter = 0;
        // Trace with amplitude 4, step 1 and rate 0.5: offsets go +2, -2, +1.5, -1.5, +1, -1,
        // +0.5, -0.5, and then speed reaches 0 and the offsets reset.
        float value = speed * speedSign * rate;
        
        if (Direction == 3)
        {
            if(UnityEngine.Random.value > 0.5)
                offset.x = value;
            else
                offset.x = -value;

            if(UnityEngine.Random.value > 0.5)
                offset.y = value;
            else
                offset.y = -value;
        }
        else
        {
            if (Horizon)
                offset.x = value;

            if (Vertical)
                offset.y = value;
        }
        
        if (Depth)
            offset.z = -value * rate* 0.2f;

        if (speedSign < 0)
            speed -= dampingValue; 

        speedSign *= -1;
        if(Math.Abs(speed) < dampingValue)
        {
            speed = 0;
            offset.x = offset.y = offset.z = 0;
        }
    }

   
    private void GetRandomDirection()
    {
        Horizon = true;
        Vertical = true;
    }

    //将x轴偏移量返回给上级物体
    public float offsetX
    {
        get
        {
          return offset.x;   
        }
    }

    //将y轴偏移量返回给上级物体
    public float offsetY
    {
        get
        {
            return offset.y;
        }
    }

    //将z轴偏移量返回给上级物体
    public float offsetZ
    {
        get
        {
            return offset.z;
        }
    } 
};
