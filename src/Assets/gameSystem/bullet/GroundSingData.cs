/*
 * Holds a ground marker's effect ID, position, rotation, scale and lifetime. lifeTime defaults to
 * 1, but the only constructor always overwrites it with the value passed in.
 */
using UnityEngine;

namespace Assets.gameSystem.bullet
{
    public class GroundSingData
    {
        public int ID;
        public Vector3 position;
        public Vector3 rotation;
        public Vector3 scale;

        public float lifeTime = 1.0f;

        public GroundSingData(int id, Vector3 pos, Vector3 rota, Vector3 _scale, float lifeTime)
        {
            ID = id;
            position = pos;
            rotation = rota;
            scale = _scale;
            this.lifeTime = lifeTime;
        }
    }
}
