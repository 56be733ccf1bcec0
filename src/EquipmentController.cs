/*
 * Puts weapon sprites on the slots named in slotWeapon, choosing one of five variants per slot
 * from SpriteWeapon. When typeOFWear is 0, Start attaches the variant given by
 * GameManager.typeWeapon and Update reapplies it every frame. The public methods instead take the
 * variant from GameManager.wearEnemyPVP or from an item's upgrade level and attach it once.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity.Modules;
using Spine.Unity;
using Spine;
using System.Collections.Generic;

public class EquipmentController : MonoBehaviour
{

    /// <summary>
    /// Grouped per slot in blocks of five: SpriteWeapon[i * 5 + v] is variant v for slotWeapon[i],
    /// so variant 2 on slot 1 reads element 7. The variant v must be 0 to 4 to stay inside slot i's
    /// block.
    /// </summary>
    public Sprite[] SpriteWeapon;
    [SpineSlot("", "", false)]
    public string[] slotWeapon;  // You can ask the skeleton for the slot, but you might as well cache it.

    public int typeOFWear;
    
    public bool attachOnStart = true;
    public bool keepLoaderInMemory = true;


    /// <summary>
    /// Sized for five slots, so slotWeapon can hold at most five names.
    /// </summary>
    SpriteAttachmentLoader[] loaderWeapon = new SpriteAttachmentLoader[5];
    RegionAttachment[] attachmentWeapon = new RegionAttachment[5];

    void Start()
    {
        // Spine Integration
        if (typeOFWear == 0)
        {
             SkeletonRenderer thisSkeletonRenderer = GetComponent<SkeletonRenderer>();
           
                for (int i = 0; i < slotWeapon.Length; i++)
                {
                    loaderWeapon[i] = new SpriteAttachmentLoader(SpriteWeapon[i * 5 + (int)GameManager.typeWeapon], Shader.Find("tk2d/BlendVertexColor"));
                    if (loaderWeapon[i] != null)
                    {
                        attachmentWeapon[i] = loaderWeapon[i].NewRegionAttachment(null, SpriteWeapon[i * 5 + (int)GameManager.typeWeapon].name, string.Empty);
                        if (thisSkeletonRenderer != null)
                        {
                            thisSkeletonRenderer.skeleton.FindSlot(slotWeapon[i]).Attachment = attachmentWeapon[i];
                        }
                    }
                }
           

            // Clearing nulls the loader references but leaves the attachments on the skeleton and
            // in attachmentWeapon.
            if (!keepLoaderInMemory)
            {
                System.Array.Clear(loaderWeapon, 0, loaderWeapon.Length);
            }
        }
    }

    /// <summary>
    /// When typeOFWear is 0, this overwrites every frame whatever changeWeapon or the PVP methods
    /// attached to these slots.
    /// </summary>
    void Update()
    {
        if (typeOFWear == 0)
        {
            SkeletonRenderer thisSkeletonRenderer = GetComponent<SkeletonRenderer>();
          
                for (int i = 0; i < slotWeapon.Length; i++)
                {
                    // Skips a slot when the renderer, its name or the chosen sprite is missing.
                    if (thisSkeletonRenderer != null && slotWeapon[i] != null && SpriteWeapon[i * 5 + (int)GameManager.typeWeapon] != null)
                    {
                        thisSkeletonRenderer.skeleton.AttachUnitySprite(slotWeapon[i], SpriteWeapon[i * 5 + (int)GameManager.typeWeapon], "tk2d/BlendVertexColor");
                    }
                }
            
        }
    }

    /// <summary>
    /// Uses wearEnemyPVP[0] as the variant and, unlike Start, runs whatever the value of
    /// typeOFWear.
    /// </summary>
    public void changeWeapon()
    {
        SkeletonRenderer thisSkeletonRenderer = GetComponent<SkeletonRenderer>();
        for (int i = 0; i < slotWeapon.Length; i++)
        {                                                              
            loaderWeapon[i] = new SpriteAttachmentLoader(SpriteWeapon[i * 5 + GameManager.wearEnemyPVP[0]], Shader.Find("tk2d/BlendVertexColor"));
            attachmentWeapon[i] = loaderWeapon[i].NewRegionAttachment(null, SpriteWeapon[i * 5 + GameManager.wearEnemyPVP[0]].name, string.Empty);
            thisSkeletonRenderer.skeleton.FindSlot(slotWeapon[i]).Attachment = attachmentWeapon[i];
        }
        if (!keepLoaderInMemory)
        {
            System.Array.Clear(loaderWeapon, 0, loaderWeapon.Length);
        }
    }

    /// <summary>
    /// Only lists[0] is read. Its upgrade level maps to a variant as (levelUpgrade - 1) / 5, so
    /// levels 1–5 give 0, 6–10 give 1 and 12 gives 2. Integer division truncates toward zero, so
    /// level 0 also gives 0.
    /// </summary>
    public void ChangeWeaponPVP(List<ItemController> lists)
    {
        SkeletonRenderer thisSkeletonRenderer = GetComponent<SkeletonRenderer>();
        for (int i = 0; i < slotWeapon.Length; i++)
        {
            loaderWeapon[i] = new SpriteAttachmentLoader(SpriteWeapon[i * 5 + (lists[0].Information.levelUpgrade -1)/5], Shader.Find("tk2d/BlendVertexColor"));
            attachmentWeapon[i] = loaderWeapon[i].NewRegionAttachment(null, SpriteWeapon[i * 5 + (lists[0].Information.levelUpgrade-1)/5].name, string.Empty);
            thisSkeletonRenderer.skeleton.FindSlot(slotWeapon[i]).Attachment = attachmentWeapon[i];
        }
        if (!keepLoaderInMemory)
        {
            System.Array.Clear(loaderWeapon, 0, loaderWeapon.Length);
        }
    }

    /// <summary>
    /// Same steps as changeWeapon, but the variant comes from wearEnemyPVP[6].
    /// </summary>
    public void ChangWeaponPVPinGamePVP()
    {
        SkeletonRenderer thisSkeletonRenderer = GetComponent<SkeletonRenderer>();
        for (int i = 0; i < slotWeapon.Length; i++)
        {
            loaderWeapon[i] = new SpriteAttachmentLoader(SpriteWeapon[i * 5 + GameManager.wearEnemyPVP[6]], Shader.Find("tk2d/BlendVertexColor"));
            attachmentWeapon[i] = loaderWeapon[i].NewRegionAttachment(null, SpriteWeapon[i * 5 + GameManager.wearEnemyPVP[6]].name, string.Empty);
            thisSkeletonRenderer.skeleton.FindSlot(slotWeapon[i]).Attachment = attachmentWeapon[i];
        }
        if (!keepLoaderInMemory)
        {
            System.Array.Clear(loaderWeapon, 0, loaderWeapon.Length);
        }
    }

}
