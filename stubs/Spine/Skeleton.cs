// Stand-in for the Spine runtime's skeleton model (Spine): a skeleton with no art, whose slots and attachments keep what is set.
using System;
using System.Collections.Generic;

namespace Spine
{
    /// <summary>Skeleton data with no art: only a name.</summary>
    public class SkeletonData
    {
        public SkeletonData(string name) { Name = name; }
        public string Name { get; set; }
    }

    public class Skin
    {
        public Skin(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public abstract class Attachment
    {
        protected Attachment(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            Name = name;
        }

        public string Name { get; private set; }

        public override string ToString() { return Name; }
    }

    public class RegionAttachment : Attachment
    {
        public RegionAttachment(string name) : base(name) { }

        public string Path { get; set; }
        /// <summary>What draws the region; here the UnityEngine.Sprite it was made from.</summary>
        public object RendererObject { get; set; }
    }

    public class Slot
    {
        private Attachment attachment;
        // Every attachment this slot has shown, by name, so SetAttachment can find it again.
        internal readonly Dictionary<string, Attachment> known = new Dictionary<string, Attachment>();

        internal Slot(string name) { Name = name; }

        public string Name { get; private set; }

        public Attachment Attachment
        {
            get { return attachment; }
            set
            {
                attachment = value;
                if (value != null) known[value.Name] = value;
            }
        }
    }

    public class Skeleton
    {
        private readonly List<Slot> slots = new List<Slot>();
        internal object owner; // the component that made this skeleton

        public bool flipX;
        public float a = 1f;

        public Skeleton(SkeletonData data) { Data = data; }

        public SkeletonData Data { get; private set; }

        public bool FlipX { get { return flipX; } set { flipX = value; } }

        /// <summary>Returns the slot of that name. There is no art to list the slots, so a slot
        /// comes into being the first time it is named.</summary>
        public Slot FindSlot(string slotName)
        {
            if (slotName == null) throw new ArgumentNullException("slotName");
            foreach (Slot slot in slots)
                if (slot.Name == slotName) return slot;
            var created = new Slot(slotName);
            slots.Add(created);
            return created;
        }

        /// <summary>Shows an attachment in a slot by name; null empties the slot.</summary>
        public void SetAttachment(string slotName, string attachmentName)
        {
            Slot slot = FindSlot(slotName);
            if (attachmentName == null)
            {
                slot.Attachment = null;
                return;
            }
            Attachment found;
            if (!slot.known.TryGetValue(attachmentName, out found))
                throw new Exception("Attachment not found: " + attachmentName + ", for slot: " + slotName);
            slot.Attachment = found;
        }

        /// <summary>Setup pose: with no art there are no bones or setup attachments to return to,
        /// so the attachments set by code and the skeleton's colour and flip stay.</summary>
        public void SetToSetupPose() { }
    }
}
