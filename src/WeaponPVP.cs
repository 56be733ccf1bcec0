/*
 * Swaps Spine skeleton slot attachments for sprites. ChangeWeapon pairs slotWeapon and
 * SpriteWeapon by index, builds a region attachment from each sprite and sets it on the named
 * slot.
 */
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;

public class WeaponPVP : MonoBehaviour {

    public Sprite[] SpriteWeapon;
    [SpineSlot()]
    public string[] slotWeapon;
    public bool attachOnStart = true;
    public bool keepLoaderInMemory = true;
    /// <summary>
    /// Sized for five entries, so slotWeapon can hold at most five slot names, and SpriteWeapon
    /// needs a sprite for each one.
    /// </summary>
    SpriteAttachmentLoader[] loaderWeapon = new SpriteAttachmentLoader[5];
    Spine.RegionAttachment[] attachmentWeapon = new Spine.RegionAttachment[5];



    public void ChangeWeapon()
    {
        var skeletonRenderer = GetComponent<SkeletonRenderer>();
        for (int i = 0; i < slotWeapon.Length; i++)
        {
            loaderWeapon[i] = new SpriteAttachmentLoader(SpriteWeapon[i], Shader.Find("tk2d/BlendVertexColor"));
            attachmentWeapon[i] = loaderWeapon[i].NewRegionAttachment(null, SpriteWeapon[i].name, string.Empty);
            skeletonRenderer.skeleton.FindSlot(slotWeapon[i]).Attachment = attachmentWeapon[i];
        }
        if (!keepLoaderInMemory)
        {
            // Clearing only drops the loader references; the attachments already set on the slots
            // stay in place.
            System.Array.Clear(loaderWeapon, 0, loaderWeapon.Length);
        }
    }




}
