/*
 * Dresses a Spine skeleton from equipment values kept in GameManager. For each of four equipment
 * groups (indices 1 to 4), an indexItem entry other than -1 picks sprites from Sprite and puts
 * them on that group's slots, while -1 empties them. Sprite is read in blocks of ten, one block
 * per GameManager.wear value, and position k inside a block belongs to slot[k]. Start first shows
 * the Special object chosen by wear[5], then attaches sprites once through explicit loaders.
 * Update then reapplies the same choices every frame through changeClothes, so later changes to
 * the GameManager arrays appear without any further call.
 */
using UnityEngine;
using Spine.Unity.Modules;
using Spine.Unity;
using Spine;

public class EquipmentClothsController : MonoBehaviour
{
    /// <summary>
    /// Laid out in blocks of ten per wear value: Sprite[k + 10 * wear] feeds slot[k]. For wear 2
    /// the slots read elements 20 to 29, so the array needs at least 10 * (highest wear + 1)
    /// entries.
    /// </summary>
    public Sprite[] Sprite;
    /// <summary>
    /// Ten slot names, indexed 0 to 9 to match the position inside each Sprite block. Each name
    /// must exist on the skeleton, because Start sets Attachment on whatever FindSlot returns.
    /// </summary>
    [SpineSlot("", "",false)]
    public string[] slot;
    /// <summary>
    /// Put on slot[0] when group 1 has no item, instead of emptying that slot as the other groups
    /// do.
    /// </summary>
    public Sprite spriteNull;
    /// <summary>
    /// Objects toggled by ChangeWing, indexed by the value of GameManager.wear[5].
    /// </summary>
    public GameObject[] Special;

    public bool attachOnStart = true;
    public bool keepLoaderInMemory = true;

    /// <summary>
    /// One loader and one attachment per slot index, filled only by Start; changeClothes does not
    /// use them.
    /// </summary>
    SpriteAttachmentLoader[] loader = new SpriteAttachmentLoader[10];
    RegionAttachment[] attachment = new RegionAttachment[10];

    void Start()
    {
        // Spine Integration
        ChangeWing();
        SkeletonRenderer thisSkeletonRenderer = GetComponent<SkeletonRenderer>();
        // Covers groups 1 to 4, so index 0 of indexItem and wear is not read. Groups map to slots
        // as 1 → 0; 2 → 1, 2, 6; 3 → 3, 7; 4 → 4, 5, 8, 9, which uses each of the ten slots once.
        for (int i = 1; i < 5; i++)
        {
            // Groups whose indexItem is -1 are skipped here, so their slots keep the skeleton's
            // own attachment until the first Update empties them.
            if (GameManager.indexItem[i] != -1)
            {
                if (i == 1)
                {
                    // Example: with wear[1] = 3 this builds an attachment from Sprite[30] and
                    // assigns it straight to slot[0].
                    loader[0] = new SpriteAttachmentLoader(Sprite[0 + 10 * GameManager.wear[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[0] = loader[0].NewRegionAttachment(null, Sprite[0 + 10 * GameManager.wear[i]].name, string.Empty);
                    thisSkeletonRenderer.skeleton.FindSlot(slot[0]).Attachment = attachment[0];
                }
                else if (i == 2)
                {
                    loader[1] = new SpriteAttachmentLoader(Sprite[1 + 10 * GameManager.wear[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[1] = loader[1].NewRegionAttachment(null, Sprite[1 + 10 * GameManager.wear[i]].name, string.Empty);
                    thisSkeletonRenderer.skeleton.FindSlot(slot[1]).Attachment = attachment[1];

                    loader[2] = new SpriteAttachmentLoader(Sprite[2 + 10 * GameManager.wear[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[2] = loader[2].NewRegionAttachment(null, Sprite[2 + 10 * GameManager.wear[i]].name, string.Empty);
                    thisSkeletonRenderer.skeleton.FindSlot(slot[2]).Attachment = attachment[2];

                    loader[6] = new SpriteAttachmentLoader(Sprite[6 + 10 * GameManager.wear[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[6] = loader[6].NewRegionAttachment(null, Sprite[6 + 10 * GameManager.wear[i]].name, string.Empty);
                    thisSkeletonRenderer.skeleton.FindSlot(slot[6]).Attachment = attachment[6];
                    
                }
                else if (i == 3)
                {
                    loader[3] = new SpriteAttachmentLoader(Sprite[3 + 10 * GameManager.wear[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[3] = loader[3].NewRegionAttachment(null, Sprite[3 + 10 * GameManager.wear[i]].name, string.Empty);
                    thisSkeletonRenderer.skeleton.FindSlot(slot[3]).Attachment = attachment[3];

                    loader[7] = new SpriteAttachmentLoader(Sprite[7 + 10 * GameManager.wear[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[7] = loader[7].NewRegionAttachment(null, Sprite[7 + 10 * GameManager.wear[i]].name, string.Empty);
                    thisSkeletonRenderer.skeleton.FindSlot(slot[7]).Attachment = attachment[7];

                }
                else if (i == 4)
                {
                    loader[4] = new SpriteAttachmentLoader(Sprite[4 + 10 * GameManager.wear[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[4] = loader[4].NewRegionAttachment(null, Sprite[4 + 10 * GameManager.wear[i]].name, string.Empty);
                    thisSkeletonRenderer.skeleton.FindSlot(slot[4]).Attachment = attachment[4];

                    loader[5] = new SpriteAttachmentLoader(Sprite[5 + 10 * GameManager.wear[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[5] = loader[5].NewRegionAttachment(null, Sprite[5 + 10 * GameManager.wear[i]].name, string.Empty);
                    thisSkeletonRenderer.skeleton.FindSlot(slot[5]).Attachment = attachment[5];

                    loader[8] = new SpriteAttachmentLoader(Sprite[8 + 10 * GameManager.wear[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[8] = loader[8].NewRegionAttachment(null, Sprite[8 + 10 * GameManager.wear[i]].name, string.Empty);
                    thisSkeletonRenderer.skeleton.FindSlot(slot[8]).Attachment = attachment[8];

                    loader[9] = new SpriteAttachmentLoader(Sprite[9 + 10 * GameManager.wear[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[9] = loader[9].NewRegionAttachment(null, Sprite[9 + 10 * GameManager.wear[i]].name, string.Empty);
                    thisSkeletonRenderer.skeleton.FindSlot(slot[9]).Attachment = attachment[9];

                }
            }

            
        }

        // Only the loader array is dropped; the attachments stay in attachment and on the
        // skeleton.
        if (!keepLoaderInMemory)
        {
            loader = null;
        }
    }

    void Update()
    {
        // Runs every frame, so the slots follow indexItem and wear continuously and overwrite any
        // attachment set elsewhere on these slots.
        changeClothes();
       
    }



    /// <summary>
    /// Uses the same group-to-slot mapping as Start, but goes through AttachUnitySprite with the
    /// tk2d/BlendVertexColor shader name instead of stored loaders. A group with indexItem -1 has
    /// its slots emptied with SetAttachment(..., null), except group 1, which gets spriteNull.
    /// </summary>
    public void changeClothes()
    {
        SkeletonRenderer thisSkeletonRenderer = GetComponent<SkeletonRenderer>();
        for (int i = 1; i < 5; i++)
        {
            if (GameManager.indexItem[i] != -1)
            {
               
                if (i == 1)
                {
                    thisSkeletonRenderer.skeleton.AttachUnitySprite(slot[0], Sprite[0 + 10 * GameManager.wear[i]], "tk2d/BlendVertexColor");
                }
                else if (i == 2)
                {
                    thisSkeletonRenderer.skeleton.AttachUnitySprite(slot[1], Sprite[1 + 10 * GameManager.wear[i]], "tk2d/BlendVertexColor");
                    thisSkeletonRenderer.skeleton.AttachUnitySprite(slot[2], Sprite[2 + 10 * GameManager.wear[i]], "tk2d/BlendVertexColor");
                    thisSkeletonRenderer.skeleton.AttachUnitySprite(slot[6], Sprite[6 + 10 * GameManager.wear[i]], "tk2d/BlendVertexColor");
                }
                else if (i == 3)
                {
                    thisSkeletonRenderer.skeleton.AttachUnitySprite(slot[3], Sprite[3 + 10 * GameManager.wear[i]], "tk2d/BlendVertexColor");
                    thisSkeletonRenderer.skeleton.AttachUnitySprite(slot[7], Sprite[7 + 10 * GameManager.wear[i]], "tk2d/BlendVertexColor");
                }
                else if (i == 4)
                {
                    thisSkeletonRenderer.skeleton.AttachUnitySprite(slot[4], Sprite[4 + 10 * GameManager.wear[i]], "tk2d/BlendVertexColor");
                    thisSkeletonRenderer.skeleton.AttachUnitySprite(slot[5], Sprite[5 + 10 * GameManager.wear[i]], "tk2d/BlendVertexColor");
                    thisSkeletonRenderer.skeleton.AttachUnitySprite(slot[8], Sprite[8 + 10 * GameManager.wear[i]], "tk2d/BlendVertexColor");
                    thisSkeletonRenderer.skeleton.AttachUnitySprite(slot[9], Sprite[9 + 10 * GameManager.wear[i]], "tk2d/BlendVertexColor");
                }
            }
            else
            {
                if (i == 1)
                {
                    thisSkeletonRenderer.skeleton.AttachUnitySprite(slot[0], spriteNull, "tk2d/BlendVertexColor");
                }
                else if (i == 2)
                {
                    thisSkeletonRenderer.skeleton.SetAttachment(slot[1], null);
                    thisSkeletonRenderer.skeleton.SetAttachment(slot[2], null);
                    thisSkeletonRenderer.skeleton.SetAttachment(slot[6], null);
                }
                else if (i == 3)
                {
                    thisSkeletonRenderer.skeleton.SetAttachment(slot[3], null);
                    thisSkeletonRenderer.skeleton.SetAttachment(slot[7], null);
                }
                else if (i == 4)
                {
                    thisSkeletonRenderer.skeleton.SetAttachment(slot[4], null);
                    thisSkeletonRenderer.skeleton.SetAttachment(slot[5], null);
                    thisSkeletonRenderer.skeleton.SetAttachment(slot[8], null);
                    thisSkeletonRenderer.skeleton.SetAttachment(slot[9], null);
                }
            }
        }
    }

    /// <summary>
    /// Shows at most one Special object. When wear[5] is -1 every object is hidden; otherwise only
    /// Special[wear[5]] is active. For example, wear[5] = 2 with four objects leaves only
    /// Special[2] on, while a value outside 0..Length-1 hides them all. Every entry must be
    /// assigned, since each one is touched.
    /// </summary>
    public void ChangeWing()
    {
        if(GameManager.wear[5] == -1)
        {
            for (int i = 0; i < Special.Length; i++)
            {
                Special[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < Special.Length; i++)
            {
                if (i == GameManager.wear[5])
                {
                    Special[i].SetActive(true);
                }
                else
                {
                    Special[i].SetActive(false);
                }
            }
        }
    }
}
