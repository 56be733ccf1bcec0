// Stand-in for spine-unity's sprite attachment tools (Spine.Unity.Modules, Spine.Unity.AttachmentTools): region attachments made from Unity sprites; nothing is drawn.
using System;
using UnityEngine;

namespace Spine.Unity.AttachmentTools
{
    public static class AttachmentRegionExtensions
    {
        /// <summary>A region attachment named after the sprite, drawn (were anything drawn) by the sprite.</summary>
        public static RegionAttachment ToRegionAttachment(this Sprite sprite, Shader shader)
        {
            if (sprite == null) throw new ArgumentNullException("sprite");
            var attachment = new RegionAttachment(sprite.name);
            attachment.Path = sprite.name;
            attachment.RendererObject = sprite;
            return attachment;
        }
    }
}

namespace Spine.Unity.Modules
{
    using Spine.Unity.AttachmentTools;

    /// <summary>Makes region attachments from one Unity sprite.</summary>
    public class SpriteAttachmentLoader
    {
        private readonly Sprite sprite;
        private readonly Shader shader;

        public SpriteAttachmentLoader(Sprite sprite, Shader shader)
        {
            if (sprite == null) throw new ArgumentNullException("sprite");
            this.sprite = sprite;
            this.shader = shader;
        }

        public RegionAttachment NewRegionAttachment(Skin skin, string name, string path)
        {
            var attachment = new RegionAttachment(name);
            attachment.Path = path;
            attachment.RendererObject = sprite;
            return attachment;
        }
    }

    public static class SpriteAttachmentExtensions
    {
        /// <summary>Shows the sprite in the named slot, as a new region attachment.</summary>
        public static RegionAttachment AttachUnitySprite(this Skeleton skeleton, string slotName, Sprite sprite, string shaderName = "Spine/Skeleton")
        {
            RegionAttachment attachment = sprite.ToRegionAttachment(Shader.Find(shaderName));
            skeleton.FindSlot(slotName).Attachment = attachment;
            return attachment;
        }
    }
}
