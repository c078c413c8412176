// Stand-in for the Spine runtime (spine-unity): SkeletonRenderer and the global SkeletonAnimation, whose Update advances its state.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public bool valid = true;
        // Not copied by Instantiate (as in Unity): a copy builds its own skeleton and state.
        [System.NonSerialized] Skeleton _skeleton;

        // Built on first use.
        public Skeleton skeleton { get { Build(); return _skeleton; } }
        public Skeleton Skeleton { get { return skeleton; } }

        protected void Build() { if (_skeleton == null) Reset(); }

        // The clips its skeleton data asset lists (set on a prefab, copied by Instantiate as the
        // asset reference is); an unwritten skeleton lists none.
        public string[] animationNames = new string[0];

        // Rebuilds the skeleton, and the renderer is valid again (OtakuOutfit.Distroy counts on it
        // for a body put back in the pool).
        public virtual void Reset()
        {
            _skeleton = new Skeleton(new SkeletonData());
            valid = true;
            foreach (string name in animationNames) _skeleton.data.FindAnimation(name);
        }
    }
}

public class SkeletonAnimation : Spine.Unity.SkeletonRenderer
{
    public float timeScale = 1;
    [System.NonSerialized] Spine.AnimationState _state;

    public Spine.AnimationState state { get { Build(); return _state; } }

    public override void Reset()
    {
        base.Reset();
        _state = new Spine.AnimationState(skeleton.data);
    }

    public virtual void Update()
    {
        if (!valid) return;
        float delta = Time.deltaTime * timeScale;
        skeleton.Update(delta);
        state.Update(delta);
    }
}
