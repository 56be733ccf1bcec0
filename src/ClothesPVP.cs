/*
 * Dresses a Spine skeleton with sprite-based clothing by swapping the attachments of named slots.
 * There are three entry points, and each gets an item level per clothing category from a different
 * source: an item list, the local wearPVP array, or the static GameManager.wearEnemyPVP array.
 * Each category maps to a fixed group of slot indices k. For a level L, the sprite Sprite[k +
 * 10*L] is wrapped in a region attachment by a new SpriteAttachmentLoader and assigned to the
 * skeleton slot named slot[k]. A separate category activates one object of Special through
 * ChangeWing. Loaders stay in the shared loader array unless keepLoaderInMemory is false.
 */
using UnityEngine;
using Spine.Unity;
using Spine.Unity.Modules;
using Spine;
using ES2Types;
using System.Collections.Generic;

/// <summary>
/// Every clothing change fetches the SkeletonRenderer on this same GameObject, so one must be
/// attached before any of the public methods is called.
/// </summary>
public class ClothesPVP : MonoBehaviour
{
    /// <summary>
    /// Laid out in blocks of ten per level, one entry per slot index: level L, slot index k lives
    /// at k + 10*L. For example, level 2 on slot index 6 reads Sprite[26]. The array needs at least
    /// 10*(highest level + 1) entries.
    /// </summary>
    public Sprite[] Sprite;

	/// <summary>
	/// After ChangeWing only the entry at the requested index is active. An index outside the array
	/// leaves every entry inactive.
	/// </summary>
	public GameObject[] Special;

    /// <summary>
    /// Slot names indexed by the same k (0 to 9) as the sprite blocks. Each name must exist in the
    /// skeleton for the attachment assignment to succeed.
    /// </summary>
    [SpineSlot("", "", false)]
    public string[] slot;
    public Sprite spriteNull;

    public bool attachOnStart = true;
    /// <summary>
    /// When false, each public clothing method clears the loader array once it has assigned all
    /// attachments. The attachment array and the slots keep their attachments.
    /// </summary>
    public bool keepLoaderInMemory = true;
    /// <summary>
    /// Both arrays are indexed by slot index k. Each clothing change overwrites the entry for every
    /// slot it touches.
    /// </summary>
    SpriteAttachmentLoader[] loader = new SpriteAttachmentLoader[10];
    RegionAttachment[] attachment = new RegionAttachment[10];

    /// <summary>
    /// ChangeClothes reads only indices 1 to 4, one level per category. A value of -1 leaves that
    /// category's slots as they are.
    /// </summary>
    public int[] wearPVP = { 0, -1, -1, -1, -1, -1, -1 };

    /// <summary>
    /// typeOfItem picks the slot group: 1 sets slot 0; 2 sets slots 1, 2 and 6; 3 sets slots 3 and
    /// 7; 4 sets slots 4, 5, 8 and 9; 5 calls ChangeWing with levelID. Other types are ignored.
    /// Items are applied in list order, so a later item of the same type overwrites an earlier one.
    /// </summary>
    public void SetClothesPVP(List<ItemController> lists)
    {
        // With an empty list nothing is applied, and the loader array is not cleared either.
        if (lists.Count > 0)
        {
            for (int i = 0; i < lists.Count; i++)
            {
                if (lists[i].typeOfItem == 1)
                {
                    // Example: type 1 at levelID 3 reads Sprite[30]. Every slot gets its own
                    // loader built with the tk2d/BlendVertexColor shader.
                    loader[0] = new SpriteAttachmentLoader(Sprite[10 * lists[i].levelID], Shader.Find("tk2d/BlendVertexColor"));
                    // The attachment is named after the sprite, with a null first argument and an
                    // empty path.
                    attachment[0] = loader[0].NewRegionAttachment(null, Sprite[10 * lists[i].levelID].name, string.Empty);
                    // Replacing the slot's attachment changes what the skeleton draws for that
                    // slot. Slots not in this item's group keep their current attachment.
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[0]).Attachment = attachment[0];
                }
                else if (lists[i].typeOfItem == 2)
                {
                    loader[1] = new SpriteAttachmentLoader(Sprite[1 + 10 * lists[i].levelID], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[1] = loader[1].NewRegionAttachment(null, Sprite[1 + 10 * lists[i].levelID].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[1]).Attachment = attachment[1];

                    loader[2] = new SpriteAttachmentLoader(Sprite[2 + 10 * lists[i].levelID], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[2] = loader[2].NewRegionAttachment(null, Sprite[2 + 10 * lists[i].levelID].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[2]).Attachment = attachment[2];

                    // Slot 6 is part of the type 2 group even though it is not adjacent to slots 1
                    // and 2, so all three change together.
                    loader[6] = new SpriteAttachmentLoader(Sprite[6 + 10 * lists[i].levelID], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[6] = loader[6].NewRegionAttachment(null, Sprite[6 + 10 * lists[i].levelID].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[6]).Attachment = attachment[6];
                }
                else if (lists[i].typeOfItem == 3)
                {
                    loader[3] = new SpriteAttachmentLoader(Sprite[3 + 10 * lists[i].levelID], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[3] = loader[3].NewRegionAttachment(null, Sprite[3 + 10 * lists[i].levelID].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[3]).Attachment = attachment[3];

                    loader[7] = new SpriteAttachmentLoader(Sprite[7 + 10 * lists[i].levelID], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[7] = loader[7].NewRegionAttachment(null, Sprite[7 + 10 * lists[i].levelID].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[7]).Attachment = attachment[7];
                }
                else if (lists[i].typeOfItem == 4)
                {
                    loader[4] = new SpriteAttachmentLoader(Sprite[4 + 10 * lists[i].levelID], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[4] = loader[4].NewRegionAttachment(null, Sprite[4 + 10 * lists[i].levelID].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[4]).Attachment = attachment[4];

                    loader[5] = new SpriteAttachmentLoader(Sprite[5 + 10 * lists[i].levelID], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[5] = loader[5].NewRegionAttachment(null, Sprite[5 + 10 * lists[i].levelID].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[5]).Attachment = attachment[5];

                    loader[8] = new SpriteAttachmentLoader(Sprite[8 + 10 * lists[i].levelID], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[8] = loader[8].NewRegionAttachment(null, Sprite[8 + 10 * lists[i].levelID].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[8]).Attachment = attachment[8];

                    loader[9] = new SpriteAttachmentLoader(Sprite[9 + 10 * lists[i].levelID], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[9] = loader[9].NewRegionAttachment(null, Sprite[9 + 10 * lists[i].levelID].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[9]).Attachment = attachment[9];
                }
                else if (lists[i].typeOfItem == 5)
                {
                    // Here levelID is used as the index into Special rather than as a sprite
                    // block.
                    ChangeWing(lists[i].levelID);
                }
            }
            // Runs once after the whole list, so loaders from every item in this call are cleared
            // together.
            if (!keepLoaderInMemory)
                System.Array.Clear(loader, 0, loader.Length);
        }
    }

	/// <summary>
	/// Walks all of Special and activates only the entry whose index equals idWings, deactivating
	/// the rest. Calling it with the current index again re-applies the same state.
	/// </summary>
	public void ChangeWing(int idWings)
	{
		for (int i = 0; i < Special.Length; i++) 
		{
			if (i == idWings) 
			{
				Special [i].SetActive (true);
				// The activated object or one of its children must carry a MeshRenderer, whose
				// sorting layer is set to "Layer1" on every activation.
				Special [i].GetComponentInChildren<MeshRenderer> ().sortingLayerName = "Layer1";
			} 
			else 
			{
				Special [i].SetActive (false);
			}
		}
	}

    /// <summary>
    /// Applies wearPVP[1] to wearPVP[4] with the same slot groups that SetClothesPVP uses for types
    /// 1 to 4. For example, wearPVP[3] = 2 puts Sprite[23] on slot 3 and Sprite[27] on slot 7.
    /// ChangeWing is not called, so Special keeps its state.
    /// </summary>
    public void ChangeClothes()
    {
        for (int i = 1; i < 5; i++)
        {
            // Only the exact value -1 skips a category; any other value is used directly as the
            // level.
            if (wearPVP[i] != -1)
            {
                if (i == 1)
                {
                    // Category 1 covers only slot index 0, so the offset is 0.
                    loader[0] = new SpriteAttachmentLoader(Sprite[0 + 10 * wearPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[0] = loader[0].NewRegionAttachment(null, Sprite[0 + 10 * wearPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[0]).Attachment = attachment[0];
                }
                else if (i == 2)
                {
                    loader[1] = new SpriteAttachmentLoader(Sprite[1 + 10 * wearPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[1] = loader[1].NewRegionAttachment(null, Sprite[1 + 10 * wearPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[1]).Attachment = attachment[1];

                    loader[2] = new SpriteAttachmentLoader(Sprite[2 + 10 * wearPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[2] = loader[2].NewRegionAttachment(null, Sprite[2 + 10 * wearPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[2]).Attachment = attachment[2];

                    loader[6] = new SpriteAttachmentLoader(Sprite[6 + 10 * wearPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[6] = loader[6].NewRegionAttachment(null, Sprite[6 + 10 * wearPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[6]).Attachment = attachment[6];
                }
                else if (i == 3)
                {
                    loader[3] = new SpriteAttachmentLoader(Sprite[3 + 10 * wearPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[3] = loader[3].NewRegionAttachment(null, Sprite[3 + 10 * wearPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[3]).Attachment = attachment[3];

                    loader[7] = new SpriteAttachmentLoader(Sprite[7 + 10 * wearPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[7] = loader[7].NewRegionAttachment(null, Sprite[7 + 10 * wearPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[7]).Attachment = attachment[7];
                }
                else if (i == 4)
                {
                    loader[4] = new SpriteAttachmentLoader(Sprite[4 + 10 * wearPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[4] = loader[4].NewRegionAttachment(null, Sprite[4 + 10 * wearPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[4]).Attachment = attachment[4];

                    loader[5] = new SpriteAttachmentLoader(Sprite[5 + 10 * wearPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[5] = loader[5].NewRegionAttachment(null, Sprite[5 + 10 * wearPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[5]).Attachment = attachment[5];

                    loader[8] = new SpriteAttachmentLoader(Sprite[8 + 10 * wearPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[8] = loader[8].NewRegionAttachment(null, Sprite[8 + 10 * wearPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[8]).Attachment = attachment[8];

                    loader[9] = new SpriteAttachmentLoader(Sprite[9 + 10 * wearPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[9] = loader[9].NewRegionAttachment(null, Sprite[9 + 10 * wearPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[9]).Attachment = attachment[9];
                }
            }
        }
        // Clears the loaders after all four categories have been applied.
        if (!keepLoaderInMemory)
            System.Array.Clear(loader, 0, loader.Length);
    }

    /// <summary>
    /// Dresses this skeleton from the static GameManager.wearEnemyPVP array. Index 5 selects the
    /// Special entry and indices 1 to 4 give clothing levels, using the same slot groups as the
    /// other two methods.
    /// </summary>
    public void ChangeClothesEnemy()
    {
		// A negative index 5 skips ChangeWing, so Special keeps whatever state it had before.
		if (GameManager.wearEnemyPVP [5] >= 0)
			ChangeWing (GameManager.wearEnemyPVP [5]);

        // Each category is skipped when its entry is negative. This is a wider test than the -1
        // check in ChangeClothes.
        for (int i = 1; i < 5; i++)
        {
            if (i == 1)
            {
                // Category 1 sets slot 0 alone; for example, a level of 4 reads Sprite[40].
                if (GameManager.wearEnemyPVP[1] >= 0)
                {
                    loader[0] = new SpriteAttachmentLoader(Sprite[0 + 10 * GameManager.wearEnemyPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[0] = loader[0].NewRegionAttachment(null, Sprite[0 + 10 * GameManager.wearEnemyPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[0]).Attachment = attachment[0];
                }
            }
            else if (i == 2)
            {
                // Category 2 sets slots 1, 2 and 6 from the same level block.
                if (GameManager.wearEnemyPVP[2] >= 0)
                {
                    loader[1] = new SpriteAttachmentLoader(Sprite[1 + 10 * GameManager.wearEnemyPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[1] = loader[1].NewRegionAttachment(null, Sprite[1 + 10 * GameManager.wearEnemyPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[1]).Attachment = attachment[1];

                    loader[2] = new SpriteAttachmentLoader(Sprite[2 + 10 * GameManager.wearEnemyPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[2] = loader[2].NewRegionAttachment(null, Sprite[2 + 10 * GameManager.wearEnemyPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[2]).Attachment = attachment[2];

                    loader[6] = new SpriteAttachmentLoader(Sprite[6 + 10 * GameManager.wearEnemyPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[6] = loader[6].NewRegionAttachment(null, Sprite[6 + 10 * GameManager.wearEnemyPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[6]).Attachment = attachment[6];
                }
            }
            else if (i == 3)
            {
                // Category 3 sets slots 3 and 7; for example, a level of 1 reads Sprite[13] and
                // Sprite[17].
                if (GameManager.wearEnemyPVP[3] >= 0)
                {
                    loader[3] = new SpriteAttachmentLoader(Sprite[3 + 10 * GameManager.wearEnemyPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[3] = loader[3].NewRegionAttachment(null, Sprite[3 + 10 * GameManager.wearEnemyPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[3]).Attachment = attachment[3];

                    loader[7] = new SpriteAttachmentLoader(Sprite[7 + 10 * GameManager.wearEnemyPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[7] = loader[7].NewRegionAttachment(null, Sprite[7 + 10 * GameManager.wearEnemyPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[7]).Attachment = attachment[7];
                }
            }
            else if (i == 4)
            {
                // Category 4 sets the largest group. For example, a level of 1 puts Sprite[14],
                // Sprite[15], Sprite[18] and Sprite[19] on slots 4, 5, 8 and 9.
                if (GameManager.wearEnemyPVP[4] >= 0)
                {
                    loader[4] = new SpriteAttachmentLoader(Sprite[4 + 10 * GameManager.wearEnemyPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[4] = loader[4].NewRegionAttachment(null, Sprite[4 + 10 * GameManager.wearEnemyPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[4]).Attachment = attachment[4];

                    loader[5] = new SpriteAttachmentLoader(Sprite[5 + 10 * GameManager.wearEnemyPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[5] = loader[5].NewRegionAttachment(null, Sprite[5 + 10 * GameManager.wearEnemyPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[5]).Attachment = attachment[5];

                    loader[8] = new SpriteAttachmentLoader(Sprite[8 + 10 * GameManager.wearEnemyPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[8] = loader[8].NewRegionAttachment(null, Sprite[8 + 10 * GameManager.wearEnemyPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[8]).Attachment = attachment[8];

                    loader[9] = new SpriteAttachmentLoader(Sprite[9 + 10 * GameManager.wearEnemyPVP[i]], Shader.Find("tk2d/BlendVertexColor"));
                    attachment[9] = loader[9].NewRegionAttachment(null, Sprite[9 + 10 * GameManager.wearEnemyPVP[i]].name, string.Empty);
                    GetComponent<SkeletonRenderer>().skeleton.FindSlot(slot[9]).Attachment = attachment[9];
                }
            }
        }

        // Clears the loaders only after the Special entry and all four categories have been
        // applied.
        if (!keepLoaderInMemory)
            System.Array.Clear(loader, 0, loader.Length);
    }
}
