/*
 * Models one keyed motion. Each Update integrates acceleration into velocity, then velocity into
 * the given position and the running positionOffset, and then checks limits. The caller's position
 * comes in by ref, is copied into a field for the steps to change, and is written back at the end.
 * When a time or offset limit is passed, Destroy raises OnEnd once, which is how an owner learns
 * that the move finished. FrictionMove replaces the limit check with nothing, so it never advances
 * time or ends itself through limits. Hash builds a Hashtable from alternating keys and values.
 */
using System;
using UnityEngine;
using System.Collections;

namespace GameBehaviour.MoveBehaviour
{
    public class FrictionMove : Move
    {
        public FrictionMove(int channel)
            :
            base(channel)
        {
        }

        protected override void UpdateLimit(float delTime)
        {
        }
    }

    /// <summary>
    /// Base Move class, which allows x+y Vector3 mobility func with limit condition
    /// </summary>
    public class Move
    {
        /// <summary>
        /// MoveBehaviour keys its moves by this value, keeping one move per channel.
        /// </summary>
        private int _channel;

        public float time; 
        public float timeLimit;         //时间限制，毕竟是位移，避免没有限制
       
        protected Vector3 position;     //位置处理函数里的缓存位置信息

        public Vector3 v = Vector3.zero;
        public Vector3 a = Vector3.zero;

        public Vector3 positionOffset = Vector3.zero;
        public bool gameSpeedEnabled = true;     //move会受到游戏速度影响

        /// <summary>
        /// 同轴上正负之分忽略
        /// </summary>
        //位移限制，有一个指标满足就结束
        public Vector3 positionOffsetLimit = Vector3.zero;
        public Vector3 positionLimit = Vector3.zero;

        /// <summary>
        /// 速度限制
        /// </summary>
        public Vector3 speedLimit = new Vector3(float.NaN, float.NaN, float.NaN);
        public Vector3 speedAbsLimit = new Vector3(float.NaN, float.NaN, float.NaN);

        public Vector3 targetPosition = new Vector3(float.NaN, float.NaN, float.NaN);

        public event Action<Move> OnEnd;

        public Move(int channel)
        {
            _channel = channel;
        }

        public int channel
        {
            get { return _channel; }
        }

        public virtual void Update(float deltaTime, float gameSpeed, ref Vector3 position)
        {
            // Example: deltaTime 0.02 at gameSpeed 2 gives a step of 0.04, or 0.02 when
            // gameSpeedEnabled is false.
            float delTime = gameSpeedEnabled ? deltaTime * gameSpeed : deltaTime;
            this.position = position;
            // Velocity updates before position, so this step already moves at the new speed. With
            // a.x 10, v.x 0 and a step of 0.1, v.x becomes 1 and the move is 0.1.
            UpdateSpeed(delTime);
            UpdatePosition(delTime);
            UpdateLimit(delTime);
            position = this.position;
        }

        protected virtual void UpdateSpeed(float delTime)
        {
            if (a.x != 0)
            {
                v.x += a.x * delTime;
            }
            if (a.y != 0)
            {
                v.y += a.y * delTime;
            }
            if (a.z != 0)
            {
                v.z += a.z * delTime;
            }
        }

        protected virtual void UpdatePosition(float delTime)
        {
            if (v.x != 0)
            {
                float del = v.x * delTime;
                position.x += del;
                positionOffset.x += del;
            }

            if (v.y != 0)
            {
                float del = v.y * delTime;
                position.y += del;
                positionOffset.y += del;
            }

            if (v.z != 0)
            {
                float del = v.z * delTime;
                position.z += del;
                positionOffset.z += del;
            }
        }

        /// <summary>
        /// Ends the move once any limit is passed. Time and offset limits both start at 0, so with
        /// unset values the first nonzero step ends it.
        /// </summary>
        protected virtual void UpdateLimit(float delTime)
        {
            // Example: timeLimit 1 with steps of 0.3 ends after the fourth step, at time 1.2.
            time += delTime;
            bool isFinish = false;

            if (time > timeLimit)
            {
                isFinish = true;
            }

            // Offsets are tested by magnitude, so motion in either direction trips the
            // offset limit.
            if (Mathf.Abs(positionOffset.x) > positionOffsetLimit.x)
            {
                isFinish = true;
            }
            if (Mathf.Abs(positionOffset.y) > positionOffsetLimit.y)
            {
                isFinish = true;
            }
            if (Mathf.Abs(positionOffset.z) > positionOffsetLimit.z)
            {
                isFinish = true;
            }

            if (isFinish)
            {
                Destroy();
            }
        }

        public virtual void Reset(int channel = 0)
        {
        }

        /// <summary>
        /// OnEnd is cleared before firing, so a second Destroy does nothing.
        /// </summary>
        public virtual void Destroy()
        {
            Action<Move> onEnd = OnEnd;
            OnEnd = null;
            if (onEnd != null)
            {
                onEnd(this);
            }
        }

        /// <summary>
        /// Only timeLimit is set and the offset limits remain zero, so any velocity ends the move
        /// on its first step unless those limits are also set.
        /// </summary>
        public static Move MoveByTime(int channel, Vector3 position, float time)
        {           
            return new Move(channel)
            {
                timeLimit = time,
            };
        }

        public static Hashtable Hash(params object[] args)
        {
            // Example: Hash("time", 0.5f, "x", 1) yields two entries. An odd argument count logs
            // an error and returns null, and a repeated key makes Hashtable.Add throw.
            Hashtable hashTable = new Hashtable(args.Length / 2);
            if (args.Length % 2 != 0)
            {
                Debug.LogError("Move Error: Hash requires an even number of arguments!");
                return null;
            }
            else
            {
                int i = 0;
                while (i < args.Length - 1)
                {
                    hashTable.Add(args[i], args[i + 1]);
                    i += 2;
                }
                return hashTable;
            }
        }
    }
}
