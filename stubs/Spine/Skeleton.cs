// Stand-in for the Spine runtime (spine-csharp): a placeholder skeleton whose bones, slots, attachments and animations exist for any name asked.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string name;
        public float duration;
        public Animation(string name, float duration) { this.name = name; this.duration = duration; }
    }

    public class SkeletonData
    {
        public const float PlaceholderDuration = 1f;
        public List<Animation> Animations = new List<Animation>();

        public Animation FindAnimation(string animationName)
        {
            if (string.IsNullOrEmpty(animationName)) return null;
            Animation a = Animations.Find(x => x.name == animationName);
            if (a == null) { a = new Animation(animationName, PlaceholderDuration); Animations.Add(a); }
            return a;
        }
    }

    public class Bone
    {
        public string name;
        public Bone parent;
        public float rotation, worldX, worldY, worldRotation;
        public Bone(string name) { this.name = name; }
        public float Rotation { get { return rotation; } set { rotation = value; } }
        public float WorldX { get { return worldX; } }
        public float WorldY { get { return worldY; } }
        public float WorldRotation { get { return worldRotation; } }
        public void SetToSetupPose() { rotation = 0; }
    }

    public class Attachment
    {
        public string Name;
        public Attachment(string name) { Name = name; }
    }

    public class BoundingBoxAttachment : Attachment
    {
        public const float HalfWidth = 0.5f, Height = 1f;
        public BoundingBoxAttachment(string name) : base(name) { }

        // Placeholder box around the bone: (-w,0) (w,0) (w,h) (-w,h) as x,y pairs.
        public void ComputeWorldVertices(Bone bone, float[] worldVertices)
        {
            float bx = bone != null ? bone.worldX : 0, by = bone != null ? bone.worldY : 0;
            float[] box = { bx - HalfWidth, by, bx + HalfWidth, by, bx + HalfWidth, by + Height, bx - HalfWidth, by + Height };
            for (int i = 0; i < box.Length && i < worldVertices.Length; i++) worldVertices[i] = box[i];
        }
    }

    public class Slot
    {
        public string name;
        public Bone bone;
        public Attachment attachment;
        public Slot(string name, Bone bone) { this.name = name; this.bone = bone; }
    }

    public class Skeleton
    {
        public SkeletonData data;
        public float r = 1, g = 1, b = 1, a = 1;
        public float Time;
        public bool FlipX;
        Dictionary<string, Bone> bones = new Dictionary<string, Bone>();
        Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

        public Skeleton(SkeletonData data) { this.data = data; }
        public SkeletonData Data { get { return data; } }

        public Bone FindBone(string boneName)
        {
            if (string.IsNullOrEmpty(boneName)) return null;
            Bone bone;
            if (!bones.TryGetValue(boneName, out bone)) bones[boneName] = bone = new Bone(boneName);
            return bone;
        }

        // A slot made on demand hangs on the bone of the same name and shows its own bounding box.
        public Slot FindSlot(string slotName)
        {
            if (string.IsNullOrEmpty(slotName)) return null;
            Slot slot;
            if (!slots.TryGetValue(slotName, out slot))
            {
                slots[slotName] = slot = new Slot(slotName, FindBone(slotName));
                slot.attachment = new BoundingBoxAttachment(slotName);
            }
            return slot;
        }

        public Attachment GetAttachment(string slotName, string attachmentName)
        {
            if (string.IsNullOrEmpty(attachmentName)) return null;
            Slot slot = FindSlot(slotName);
            if (slot != null && slot.attachment != null && slot.attachment.Name == attachmentName) return slot.attachment;
            return new BoundingBoxAttachment(attachmentName);
        }

        public void SetAttachment(string slotName, string attachmentName)
        {
            Slot slot = FindSlot(slotName);
            if (slot != null) slot.attachment = GetAttachment(slotName, attachmentName);
        }

        public void Update(float delta) { Time += delta; }
    }

    public class EventData
    {
        public string name;
        public EventData(string name) { this.name = name; }
        public string Name { get { return name; } }
    }

    public class Event
    {
        public EventData Data;
        public int Int;
        public float Float;
        public string String;
        public Event(EventData data) { Data = data; }
        public override string ToString() { return Data != null ? Data.name : base.ToString(); }
    }
}
