/*
 * Drives a GameObject's local position from a set of Move objects keyed by channel. Each frame,
 * unless gameSpeed is 0, Move reads the current local position and passes it through every move by
 * ref, so their steps add up, then writes the total back. A move that ends raises OnEnd, which
 * AddMove wired to remove it from the set.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameBehaviour.MoveBehaviour
{
    public class MoveBehaviour : MonoBehaviour
    {
        protected GameObject _display;
        protected float _speed;

        protected Move _move;

        protected Dictionary<int, Move> _moves;

        public Vector3 position;

        protected float _gameSpeed = 1f;

        public MoveBehaviour()
        {
            _moves = new Dictionary<int, Move>();
        }

	    public float gameSpeed
	    {
			get { return _gameSpeed; }
			set { _gameSpeed = value; }
	    }

        void Start()
        {
            _display = gameObject;
            position = _display.transform.localPosition;
        }

	    public void Init()
	    {
	    }

        /// <summary>
        /// A move on an occupied channel replaces the old one without destroying it; the old move's
        /// OnEnd is unsubscribed.
        /// </summary>
        public Move AddMove(Move move)
        {
            int channel = move.channel;
            if (_moves.ContainsKey(channel))
            {
                _moves[channel].OnEnd -= Move_OnEnd;
                _moves[channel] = move;
            }
            else
            {
                _moves.Add(channel, move);
            }
            move.OnEnd += Move_OnEnd;
            return move;
        }

        protected void Move_OnEnd(Move move)
        {
            RemoveMove(move);
        }

        public void RemoveMove(Move move)
        {
            RemoveMove(move.channel);
        }

        public void RemoveMove(int channel)
        {
            if (_moves.ContainsKey(channel))
            {
                Move move = _moves[channel];
                // Destroy raises OnEnd, which re-enters this method through Move_OnEnd while the
                // key is still present. That inner Destroy finds OnEnd already cleared, so the
                // recursion stops, and the second Remove finds nothing.
                move.Destroy();
                _moves.Remove(channel);
            }
        }

        protected virtual void Update()
        {
			if (_gameSpeed == 0f)
			{
				return;
			}
			Move(Time.deltaTime);
        }

        protected void Move(float deltaTime)
        {
            // Rereading the transform keeps changes made elsewhere between frames.
            position = _display.transform.localPosition;
            foreach (Move move in _moves.Values)
            {
                move.Update(deltaTime, _gameSpeed, ref position);
            }

            _display.transform.localPosition = position;
        }

        public void ClearAllMoves()
        {
            // Moves are dropped without Destroy, so no OnEnd listener is raised.
            foreach (Move move in _moves.Values)
            {
                move.OnEnd -= Move_OnEnd;
            }
            _moves.Clear();
        }

        protected virtual void OnDestroy()
        {
            _moves.Clear();
            _moves = null;
            _display = null;
        }
    }

}
