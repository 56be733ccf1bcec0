/*
 * Turns a falling drop into a specific equipment piece, shows it, and records it in the player's
 * bag. Start either rolls a rarity color and a tier ID from the current stage, or forces color 4
 * and tier 0 when GameManager.InstanceItem equals 2. The resulting typesItemDrop, IdItemdrop and
 * numberColor then pick the sprite, the displayed name and the tint. AddItemToList runs last and
 * reads the same three values to build an ItemController with rolled special and jewel values. It
 * appends that item to DataController.ItemBags and ItemDropsInGamePlay unless the bag already
 * holds 40 unused items, while OnTriggerEnter2D stops the drop when it reaches a platform.
 */
using UnityEngine;

public class ItemDropController : MonoBehaviour
{
    /// <summary>
    /// The icon and its glow layer receive the same sprite name in Start; only the glow and the
    /// name text are tinted by rarity, the icon itself keeps its own colors.
    /// </summary>
    public tk2dSprite spriteItemDrop;
    public tk2dSprite spriteLight;
    public tk2dTextMesh nameItemDrop;
    /// <summary>
    /// Equipment slot, read in Start and so needed before it runs. 0 uses the weapon tables, 1 to 4
    /// share the armor table and draw from the head, armor, glove and leg sprite arrays
    /// respectively. Any other value skips checkID's rolling, matches no sprite case and takes its
    /// name from nameItem.
    /// </summary>
    public int typesItemDrop;
    /// <summary>
    /// Tier index into the sprite and name arrays. checkID overwrites it, except where no branch
    /// matches; in those cases the value already held, such as one set in the inspector, is kept.
    /// </summary>
    public int IdItemdrop;

    /// <summary>
    /// Rarity index 0 to 4 from getColorRandom. It indexes GameManager.colorLight and is passed to
    /// DataController.GetInfoItemBytype.
    /// </summary>
    int numberColor;
    /// <summary>
    /// Float roll for getColorRandom, kept only between the roll and the band tests.
    /// </summary>
    float randomColor;

    int maxRandom;
    int minRandom;

    /// <summary>
    /// Holds an integer roll of 0 to 99 from Random.Range(0, 100), stored as a float. The int
    /// overload excludes the upper bound, so any test of a roll against 100 can never pass.
    /// </summary>
    float randomWeapon;

    /// <summary>
    /// Item data fetched for the chosen type, tier and color. AddItemToList writes the rolled
    /// special and jewel values into its Information, then copies them into a new Info.
    /// </summary>
    ItemController itemGet;
    /// <summary>
    /// Number of bag entries whose isUse is 0, recounted from zero on each AddItemToList call.
    /// </summary>
    int countItem;

    /// <summary>
    /// Rolled strength of the special effect, stored into percentSpecial after the switch on the
    /// special type.
    /// </summary>
    int randomPercent;
    /// <summary>
    /// Object tagged InstanceEnemy, found in Start and used only to report a full bag.
    /// </summary>
    GameObject Instance;

    /// <summary>
    /// Names for slots 1 to 4, indexed by IdItemdrop; its 17 entries cover the armor table's tiers
    /// 0 to 16.
    /// </summary>
    string[] nameItem = new string[] { "Shard", "Vanquisher", "Bull", "Divine", "Betrayer", "Thorn", "Bat", "Ronin", "Hawk", "Monster", "Nightfall", "Pyramid", "God Slayer", "Anubis", "Eternity", "Nazi", "Vengeance" };
    /// <summary>
    /// Weapon names indexed by IdItemdrop; 11 entries, while the weapon table rolls tiers 0 to 9.
    /// </summary>
    string[] nameItemWeapon = new string[] { "Wolf", "Ugly and Beauty", "The Oculus", "Betrayal", "Thunder", "Storm", "Brutality", "Nightglow", "Perdition", "Seism", "Illusion" };
    /// <summary>
    /// All work happens once on spawn. The ID and color must be settled before the sprite, name and
    /// tint are applied. AddItemToList reads those same fields, so it must come last.
    /// </summary>
    void Start()
    {
        // Looked up before AddItemToList, which needs it when the bag is full.
        Instance = GameObject.FindGameObjectWithTag("InstanceEnemy");
        // When the shared counter GameManager.InstanceItem is exactly 2, this drop skips both
        // rolls and is forced to color 4 at tier 0, keeping its own typesItemDrop. The increment
        // moves the counter to 3, so later drops roll normally until the counter is 2 again.
        if (GameManager.InstanceItem != 2) {
            getColorRandom();
            checkID();
        } else {
            numberColor = 4;
            IdItemdrop = 0;
            GameManager.InstanceItem++;
        }
        // Both layers get the same sprite from the array matching the slot. Slot values outside 0
        // to 4 leave the sprites as they were.
        switch (typesItemDrop) {
            case 0:
                spriteItemDrop.SetSprite(GameManager.namespriteWeapon[IdItemdrop]);
                spriteLight.SetSprite(GameManager.namespriteWeapon[IdItemdrop]);
                break;
            case 1:
                spriteItemDrop.SetSprite(GameManager.namespriteHead[IdItemdrop]);
                spriteLight.SetSprite(GameManager.namespriteHead[IdItemdrop]);
                break;
            case 2:
                spriteItemDrop.SetSprite(GameManager.namespriteArmor[IdItemdrop]);
                spriteLight.SetSprite(GameManager.namespriteArmor[IdItemdrop]);
                break;
            case 3:
                spriteItemDrop.SetSprite(GameManager.namespriteGlove[IdItemdrop]);
                spriteLight.SetSprite(GameManager.namespriteGlove[IdItemdrop]);
                break;
            case 4:
                spriteItemDrop.SetSprite(GameManager.namespriteLeg[IdItemdrop]);
                spriteLight.SetSprite(GameManager.namespriteLeg[IdItemdrop]);
                break;
        }
        // Weapons take their name from nameItemWeapon and every other slot from nameItem. Commit
        // applies the new text to the mesh.
        if (typesItemDrop == 0) {
            nameItemDrop.text = nameItemWeapon[IdItemdrop];
            nameItemDrop.Commit();
        } else {
            nameItemDrop.text = nameItem[IdItemdrop];
            nameItemDrop.Commit();
        }
        // Text and glow share the rarity tint chosen by numberColor.
        nameItemDrop.color = GameManager.colorLight[numberColor];
        spriteLight.color = GameManager.colorLight[numberColor];

        AddItemToList();
    }
    /// <summary>
    /// Splits a float roll over 0 to 100 into bands of width 35, 30, 23, 8 and about 4, giving
    /// colors 0 to 4. For example, a roll of 90.2 fails the first three tests and lands in the 88
    /// to 96 band, color 3. A roll of exactly 100, allowed by the float overload, falls to color 4.
    /// </summary>
    void getColorRandom() {
        randomColor = Random.Range(0f, 100f);
        if(randomColor < 35){
            numberColor = 0;
        }else if(randomColor >= 35 && randomColor < 65){
            numberColor = 1;
        }else if(randomColor >= 65 && randomColor < 88){
            numberColor = 2;
        }else if(randomColor >= 88 && randomColor < 96){
            numberColor = 3;
        }else{
            numberColor = 4;
        }
    }
    /// <summary>
    /// Picks IdItemdrop from GameManager.stage, taken as an int. Below stage 200 the stage falls
    /// into a band, and one roll of 0 to 99 chooses among up to three consecutive tiers. The
    /// cutoffs move with the stage's offset inside the band, so the higher tiers grow more likely
    /// as the stage rises. From stage 200 the roll splits 50, 30 and 20 percent and a per-stage
    /// table gives the tier. Slots 1 to 4 share one table and slot 0 has its own.
    /// </summary>
    void checkID() {
        if (typesItemDrop > 0 && typesItemDrop < 5) {
            // Stages 200 and above use the fixed per-stage tables further down.
            if ((int)GameManager.stage < 200) {
                if ((int)GameManager.stage < 10) {
                    // The cutoffs are 100 - 10s and 100 - 3s. At stage 5, rolls 0 to 49 give tier
                    // 0, 50 to 84 give tier 1 and 85 to 99 give tier 2. At stage 0 both cutoffs
                    // are 100, so every roll gives tier 0.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 100 - (int)GameManager.stage * 10) {
                        IdItemdrop = 0;
                    } else if (randomWeapon >= 100 - (int)GameManager.stage * 10 && randomWeapon < 100 - (int)GameManager.stage * 3) {
                        IdItemdrop = 1;
                    }
                    else if (randomWeapon >= 100 - (int)GameManager.stage * 3)
                    {
                        IdItemdrop = 2;
                    }
                }
                else if ((int)GameManager.stage >= 10 && (int)GameManager.stage < 20) {
                    // At stage 10 the cutoffs are 80 and 100, giving 80 percent tier 1, 20 percent
                    // tier 2 and no tier 3. At stage 15 they are 40 and 85, which leaves 15
                    // percent for tier 3.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 80 - ((int)GameManager.stage - 10) * 8) {
                        IdItemdrop = 1;
                    } else if (randomWeapon >= 80 - ((int)GameManager.stage - 10) * 8 && randomWeapon < 100 - ((int)GameManager.stage - 10) * 3) {
                        IdItemdrop = 2;
                    }
                    else if (randomWeapon >= 100 - ((int)GameManager.stage - 10) * 3) {
                        IdItemdrop = 3;
                    }
                }
                else if ((int)GameManager.stage >= 20 && (int)GameManager.stage < 25)
                {
                    // Steeper slopes of 18 and 7 apply over this five-stage band. At stage 24 the
                    // cutoffs are 8 and 72, giving 8 percent tier 2, 64 percent tier 3 and 28
                    // percent tier 4.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 80 - ((int)GameManager.stage - 20) * 18)
                    {
                        IdItemdrop = 2;
                    }
                    else if (randomWeapon >= 80 - ((int)GameManager.stage - 20) * 18 && randomWeapon < 100 - ((int)GameManager.stage - 20) * 7)
                    {
                        IdItemdrop = 3;
                    }
                    else if (randomWeapon >= 100 - ((int)GameManager.stage - 20) * 7)
                    {
                        IdItemdrop = 4;
                    }
                }
                else if ((int)GameManager.stage >= 25 && (int)GameManager.stage < 30)
                {
                    // Same slopes one tier higher, offering tiers 3, 4 and 5 with the offset
                    // measured from stage 25.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 80 - ((int)GameManager.stage - 25) * 18)
                    {
                        IdItemdrop = 3;
                    }
                    else if (randomWeapon >= 80 - ((int)GameManager.stage - 25) * 18 && randomWeapon < 100 - ((int)GameManager.stage - 25) * 7)
                    {
                        IdItemdrop = 4;
                    }
                    else if (randomWeapon >= 100 - ((int)GameManager.stage - 25) * 7)
                    {
                        IdItemdrop = 5;
                    }
                }
                else if ((int)GameManager.stage >= 30 && (int)GameManager.stage < 35)
                {
                    // Same slopes again, but this band offers tiers 5, 6 and 7, so tier 4 is no
                    // longer rolled from stage 30.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 80 - ((int)GameManager.stage - 30) * 18)
                    {
                        IdItemdrop = 5;
                    }
                    else if (randomWeapon >= 80 - ((int)GameManager.stage - 30) * 18 && randomWeapon < 100 - ((int)GameManager.stage - 30) * 7)
                    {
                        IdItemdrop = 6;
                    }
                    else if (randomWeapon >= 100 - ((int)GameManager.stage - 30) * 7)
                    {
                        IdItemdrop = 7;
                    }
                }
                else if ((int)GameManager.stage >= 35 && (int)GameManager.stage < 45) {
                    // Ten-stage bands from here use slopes 8 and 3, and each band moves the tier
                    // trio up by one. At stage 44 the cutoffs are 8 and 73, giving 8 percent tier
                    // 6, 65 percent tier 7 and 27 percent tier 8.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 80 - ((int)GameManager.stage - 35) * 8) {
                        IdItemdrop = 6;
                    } else if (randomWeapon >= 80 - ((int)GameManager.stage - 35) * 8 && randomWeapon < 100 - ((int)GameManager.stage - 35) * 3) {
                        IdItemdrop = 7;
                    } else if (randomWeapon >= 100 - ((int)GameManager.stage - 35) * 3) {
                        IdItemdrop = 8;
                    }
                }
                else if ((int)GameManager.stage >= 45 && (int)GameManager.stage < 55) {
                    // Tiers 7, 8 and 9, with the offset measured from stage 45.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 80 - ((int)GameManager.stage - 45) * 8) {
                        IdItemdrop = 7;
                    } else if (randomWeapon >= 80 - ((int)GameManager.stage - 45) * 8 && randomWeapon < 100 - ((int)GameManager.stage - 45) * 3) {
                        IdItemdrop = 8;
                    } else if (randomWeapon >= 100 - ((int)GameManager.stage - 45) * 3) {
                        IdItemdrop = 9;
                    }
                }
                else if ((int)GameManager.stage >= 55 && (int)GameManager.stage < 65) {
                    // Tiers 8, 9 and 10, with the offset measured from stage 55.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 80 - ((int)GameManager.stage - 55) * 8) {
                        IdItemdrop = 8;
                    } else if (randomWeapon >= 80 - ((int)GameManager.stage - 55) * 8 && randomWeapon < 100 - ((int)GameManager.stage - 55) * 3) {
                        IdItemdrop = 9;
                    } else if (randomWeapon >= 100 - ((int)GameManager.stage - 55) * 3) {
                        IdItemdrop = 10;
                    }
                }
                else if ((int)GameManager.stage >= 65 && (int)GameManager.stage < 75) {
                    // Tiers 9, 10 and 11, with the offset measured from stage 65.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 80 - ((int)GameManager.stage - 65) * 8) {
                        IdItemdrop = 9;
                    } else if (randomWeapon >= 80 - ((int)GameManager.stage - 65) * 8 && randomWeapon < 100 - ((int)GameManager.stage - 65) * 3) {
                        IdItemdrop = 10;
                    } else if (randomWeapon >= 100 - ((int)GameManager.stage - 65) * 3) {
                        IdItemdrop = 11;
                    }
                }
                else if ((int)GameManager.stage >= 75 && (int)GameManager.stage < 85) {
                    // Only two outcomes here. At stage 80 the cutoff is 45, so rolls 0 to 44 give
                    // tier 10 and the rest give tier 11.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 80 - ((int)GameManager.stage - 75) * 7) {
                        IdItemdrop = 10;
                    } else {
                        IdItemdrop = 11;
                    }
                }
                else if ((int)GameManager.stage >= 85 && (int)GameManager.stage < 100) {
                    // No roll is made: every drop from stage 85 to 99 is tier 11.
                    IdItemdrop = 11;
                }
                else if ((int)GameManager.stage >= 100 && (int)GameManager.stage < 120) {
                    // At stage 100 the tier-13 cutoff is 100 and is never reached. At stage 110
                    // rolls of 90 to 99 give tier 13, and at stage 119 rolls of 81 to 99 do.
                    randomWeapon = Random.Range(0, 100);
                    // Both branches give tier 12, so only a roll at or above 100 minus (stage -
                    // 100) gives tier 13.
                    if (randomWeapon < 80 - ((int)GameManager.stage - 100) * 4) {
                        IdItemdrop = 12;
                    } else if (randomWeapon >= 80 - ((int)GameManager.stage - 100) * 4 && randomWeapon < 100 - ((int)GameManager.stage - 100)) {
                        IdItemdrop = 12;
                    } else {
                        IdItemdrop = 13;
                    }
                }
                else if ((int)GameManager.stage >= 120 && (int)GameManager.stage < 150) {
                    // Flat split of 60 percent tier 12 and 40 percent tier 13, independent of the
                    // exact stage.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 60) {
                        IdItemdrop = 12;
                    } else if (randomWeapon >= 60) {
                        IdItemdrop = 13;
                    }
                }
                else if ((int)GameManager.stage >= 150 && (int)GameManager.stage < 170) {
                    // Even split between tiers 13 and 14.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 50) {
                        IdItemdrop = 13;
                    } else if (randomWeapon >= 50) {
                        IdItemdrop = 14;
                    }
                } else {
                    // Stages 170 to 199 give 60 percent tier 15 and 40 percent tier 16, the last
                    // two entries of nameItem.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 60) {
                        IdItemdrop = 15;
                    } else if (randomWeapon >= 60) {
                        IdItemdrop = 16;
                    }
                }

            } else {
                // Rolls 0 to 49 use the first table, 50 to 79 the second and 80 to 99 the third.
                // Each stage from 200 to 214 therefore offers a low, middle and high tier at 50,
                // 30 and 20 percent; for stage 203 these are tiers 5, 6 and 7. Stages above 214
                // match no case, so IdItemdrop keeps its earlier value.
                randomWeapon = Random.Range(0, 100);
                if (randomWeapon < 50) {
                    switch ((int)GameManager.stage) {
                        case 200:
                            IdItemdrop = 2;
                            break;
                        case 201:
                            IdItemdrop = 3;
                            break;
                        case 202:
                            IdItemdrop = 4;
                            break;
                        case 203:
                            IdItemdrop = 5;
                            break;
                        case 204:
                            IdItemdrop = 6;
                            break;
                        case 205:
                            IdItemdrop = 7;
                            break;
                        case 206:
                            IdItemdrop = 8;
                            break;
                        case 207:
                            IdItemdrop = 9;
                            break;
                        case 208:
                            IdItemdrop = 10;
                            break;
                        case 209:
                            IdItemdrop = 10;
                            break;
                        case 210:
                            IdItemdrop = 11;
                            break;
                        case 211:
                            IdItemdrop = 11;
                            break;
                        case 212:
                            IdItemdrop = 12;
                            break;
                        case 213:
                            IdItemdrop = 12;
                            break;
                        case 214:
                            IdItemdrop = 13;
                            break;
                    }
                } else if (randomWeapon >= 50 && randomWeapon < 80) {
                    switch ((int)GameManager.stage) {
                        case 200:
                            IdItemdrop = 3;
                            break;
                        case 201:
                            IdItemdrop = 4;
                            break;
                        case 202:
                            IdItemdrop = 5;
                            break;
                        case 203:
                            IdItemdrop = 6;
                            break;
                        case 204:
                            IdItemdrop = 7;
                            break;
                        case 205:
                            IdItemdrop = 8;
                            break;
                        case 206:
                            IdItemdrop = 9;
                            break;
                        case 207:
                            IdItemdrop = 10;
                            break;
                        case 208:
                            IdItemdrop = 10;
                            break;
                        case 209:
                            IdItemdrop = 11;
                            break;
                        case 210:
                            IdItemdrop = 11;
                            break;
                        case 211:
                            IdItemdrop = 12;
                            break;
                        case 212:
                            IdItemdrop = 12;
                            break;
                        case 213:
                            IdItemdrop = 13;
                            break;
                        case 214:
                            IdItemdrop = 14;
                            break;
                    }
                }else{
                    // High outcome, taken on the remaining 20 percent of rolls.
                    switch ((int)GameManager.stage) {
                        case 200:
                            IdItemdrop = 4;
                            break;
                        case 201:
                            IdItemdrop = 5;
                            break;
                        case 202:
                            IdItemdrop = 6;
                            break;
                        case 203:
                            IdItemdrop = 7;
                            break;
                        case 204:
                            IdItemdrop = 8;
                            break;
                        case 205:
                            IdItemdrop = 9;
                            break;
                        case 206:
                            IdItemdrop = 10;
                            break;
                        case 207:
                            IdItemdrop = 10;
                            break;
                        case 208:
                            IdItemdrop = 11;
                            break;
                        case 209:
                            IdItemdrop = 11;
                            break;
                        case 210:
                            IdItemdrop = 12;
                            break;
                        case 211:
                            IdItemdrop = 12;
                            break;
                        case 212:
                            IdItemdrop = 13;
                            break;
                        case 213:
                            IdItemdrop = 14;
                            break;
                        case 214:
                            IdItemdrop = 14;
                            break;
                    }
                }

            }
        } else if (typesItemDrop == 0) {
            // The weapon table rolls only tiers 0 to 9, mostly with gentler slopes and wider stage
            // bands than the armor table.
            if ((int)GameManager.stage < 200) {
                if ((int)GameManager.stage < 10) {
                    // A single cutoff of 70 - 4s. Stage 0 gives tier 0 on 70 percent of rolls and
                    // stage 9 on 34 percent; every other roll gives tier 1.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 70 - (int)GameManager.stage * 4) {
                        IdItemdrop = 0;
                    } else {
                        IdItemdrop = 1;
                    }
                } else if ((int)GameManager.stage >= 10 && (int)GameManager.stage < 30) {
                    // Twenty-stage band with slopes 4 and 1. At stage 20 the cutoffs are 40 and
                    // 90, giving 40 percent tier 1, 50 percent tier 2 and 10 percent tier 3.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 80 - ((int)GameManager.stage - 10) * 4) {
                        IdItemdrop = 1;
                    } else if (randomWeapon >= 80 - ((int)GameManager.stage - 10) * 4 && randomWeapon < 100 - ((int)GameManager.stage - 10)) {
                        IdItemdrop = 2;
                    } else if (randomWeapon >= 100 - ((int)GameManager.stage - 10)) {
                        IdItemdrop = 3;
                    }
                }
                else if ((int)GameManager.stage >= 30 && (int)GameManager.stage < 40)
                {
                    // Ten-stage band with slopes 8 and 3 for tiers 2, 3 and 4. At stage 35 the
                    // cutoffs are 40 and 85.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 80 - ((int)GameManager.stage - 30) * 8)
                    {
                        IdItemdrop = 2;
                    }
                    else if (randomWeapon >= 80 - ((int)GameManager.stage - 30) * 8 && randomWeapon < 100 - ((int)GameManager.stage - 30) * 3)
                    {
                        IdItemdrop = 3;
                    }
                    else if (randomWeapon >= 100 - ((int)GameManager.stage - 30) * 3)
                    {
                        IdItemdrop = 4;
                    }
                }
                else if ((int)GameManager.stage >= 40 && (int)GameManager.stage < 60)
                {
                    // Back to slopes 4 and 1 over twenty-stage bands, moving the tier trio up by
                    // one per band.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 80 - ((int)GameManager.stage - 40) * 4)
                    {
                        IdItemdrop = 3;
                    }
                    else if (randomWeapon >= 80 - ((int)GameManager.stage - 40) * 4 && randomWeapon < 100 - ((int)GameManager.stage - 40))
                    {
                        IdItemdrop = 4;
                    }
                    else if (randomWeapon >= 100 - ((int)GameManager.stage - 40))
                    {
                        IdItemdrop = 5;
                    }
                }
                else if ((int)GameManager.stage >= 60 && (int)GameManager.stage < 80)
                {
                    // At stage 70 the cutoffs are 40 and 90, so rolls under 40 give tier 4, 40 to
                    // 89 give tier 5 and 90 to 99 give tier 6.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 80 - ((int)GameManager.stage - 60) * 4)
                    {
                        IdItemdrop = 4;
                    }
                    else if (randomWeapon >= 80 - ((int)GameManager.stage - 60) * 4 && randomWeapon < 100 - ((int)GameManager.stage - 60))
                    {
                        IdItemdrop = 5;
                    }
                    else
                    {
                        IdItemdrop = 6;
                    }
                }
                else if ((int)GameManager.stage >= 80 && (int)GameManager.stage < 100)
                {
                    // Tiers 5, 6 and 7, with the offset measured from stage 80.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 80 - ((int)GameManager.stage - 80) * 4)
                    {
                        IdItemdrop = 5;
                    }
                    else if (randomWeapon >= 80 - ((int)GameManager.stage - 80) * 4 && randomWeapon < 100 - ((int)GameManager.stage - 80))
                    {
                        IdItemdrop = 6;
                    }
                    else
                    {
                        IdItemdrop = 7;
                    }
                }
                else if ((int)GameManager.stage >= 100 && (int)GameManager.stage < 120)
                {
                    // The first two branches both give tier 7. Only rolls at or above 100 minus
                    // (stage - 100) give tier 8, which never happens at stage 100.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 80 - ((int)GameManager.stage - 100) * 4)
                    {
                        IdItemdrop = 7;
                    }
                    else if (randomWeapon >= 80 - ((int)GameManager.stage - 100) * 4 && randomWeapon < 100 - ((int)GameManager.stage - 100))
                    {
                        IdItemdrop = 7;
                    }
                    else
                    {
                        IdItemdrop = 8;
                    }
                }
                else  {
                    // Both branches give tier 9, so every weapon from stage 120 to 199 is tier 9.
                    randomWeapon = Random.Range(0, 100);
                    if (randomWeapon < 70)
                    {
                        IdItemdrop = 9;
                    }
                    else if (randomWeapon >= 70)
                    {
                        IdItemdrop = 9;
                    }
                }
            } else  {
                // Same 50, 30 and 20 percent split as the armor tables, with weapon tiers 1 to 8
                // across stages 200 to 214. Stages above 214 leave IdItemdrop unchanged here as
                // well.
                randomWeapon = Random.Range(0, 100);
                if (randomWeapon < 50) {
                    switch ((int)GameManager.stage) {
                        case 200:
                            IdItemdrop = 1;
                            break;
                        case 201:
                            IdItemdrop = 1;
                            break;
                        case 202:
                            IdItemdrop = 2;
                            break;
                        case 203:
                            IdItemdrop = 2;
                            break;
                        case 204:
                            IdItemdrop = 3;
                            break;
                        case 205:
                            IdItemdrop = 3;
                            break;
                        case 206:
                            IdItemdrop = 4;
                            break;
                        case 207:
                            IdItemdrop = 4;
                            break;
                        case 208:
                            IdItemdrop = 5;
                            break;
                        case 209:
                            IdItemdrop = 6;
                            break;
                        case 210:
                            IdItemdrop = 6;
                            break;
                        case 211:
                            IdItemdrop = 7;
                            break;
                        case 212:
                            IdItemdrop = 7;
                            break;
                        case 213:
                            IdItemdrop = 7;
                            break;
                        case 214:
                            IdItemdrop = 8;
                            break;
                    }
                } else if (randomWeapon >= 50 && randomWeapon < 80) {
                    // Middle weapon outcome on rolls 50 to 79; for some stages it equals the low
                    // or high tier.
                    switch ((int)GameManager.stage) {
                        case 200:
                            IdItemdrop = 2;
                            break;
                        case 201:
                            IdItemdrop = 2;
                            break;
                        case 202:
                            IdItemdrop = 3;
                            break;
                        case 203:
                            IdItemdrop = 3;
                            break;
                        case 204:
                            IdItemdrop = 4;
                            break;
                        case 205:
                            IdItemdrop = 4;
                            break;
                        case 206:
                            IdItemdrop = 5;
                            break;
                        case 207:
                            IdItemdrop = 5;
                            break;
                        case 208:
                            IdItemdrop = 6;
                            break;
                        case 209:
                            IdItemdrop = 6;
                            break;
                        case 210:
                            IdItemdrop = 7;
                            break;
                        case 211:
                            IdItemdrop = 7;
                            break;
                        case 212:
                            IdItemdrop = 7;
                            break;
                        case 213:
                            IdItemdrop = 8;
                            break;
                        case 214:
                            IdItemdrop = 8;
                            break;
                    }
                }else{
                    // High weapon outcome on rolls 80 to 99; from stage 212 it is tier 8, the top
                    // weapon tier rolled.
                    switch ((int)GameManager.stage) {
                        case 200:
                            IdItemdrop = 3;
                            break;
                        case 201:
                            IdItemdrop = 3;
                            break;
                        case 202:
                            IdItemdrop = 4;
                            break;
                        case 203:
                            IdItemdrop = 4;
                            break;
                        case 204:
                            IdItemdrop = 5;
                            break;
                        case 205:
                            IdItemdrop = 5;
                            break;
                        case 206:
                            IdItemdrop = 6;
                            break;
                        case 207:
                            IdItemdrop = 6;
                            break;
                        case 208:
                            IdItemdrop = 6;
                            break;
                        case 209:
                            IdItemdrop = 7;
                            break;
                        case 210:
                            IdItemdrop = 7;
                            break;
                        case 211:
                            IdItemdrop = 7;
                            break;
                        case 212:
                            IdItemdrop = 8;
                            break;
                        case 213:
                            IdItemdrop = 8;
                            break;
                        case 214:
                            IdItemdrop = 8;
                            break;
                    }
                }

            }

        }
    }

    /// <summary>
    /// Builds the bag entry from the drop's type, ID and color, which Start has already settled.
    /// Only items with isUse 0 count toward the cap of 40, so entries with any other isUse value
    /// never block a pickup.
    /// </summary>
    public void AddItemToList()
    {
        countItem = 0;
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if(DataController.ItemBags[i].isUse == 0)
            {
                countItem++;
            }
        }
        // With 40 or more such items, the drop is still shown, but nothing is added to either
        // list.
        if (countItem < 40)
        {
            // CountList is raised before use, so the new item receives the incremented value as
            // its first Create argument.
            GameManager.CountList += 1;
            int typeJ1;
            // While Tutorial is 0 or 1, the first jewel roll is fixed at 0; the other two jewel
            // rolls are always random.
            if(GameManager.Tutorial == 0 || GameManager.Tutorial==1)
            {
                typeJ1 = 0;
            }else{
                // The integer Range excludes its maximum, so this yields 0 or 1, as do the two
                // rolls below.
                typeJ1 = Random.Range(0, 2);
            }
            
            int typeJ2 = Random.Range(0, 2);
            int typeJ3 = Random.Range(0, 2);
            itemGet = DataController.GetInfoItemBytype(typesItemDrop, IdItemdrop, numberColor);
            //roll item special
            int TypeSpecial;
            // Weapons roll special types 0 to 7 and other slots 0 to 6, so special 7 only ever
            // appears on weapons.
            if (typesItemDrop == 0)
            {
                TypeSpecial = Random.Range(0, 8);
            }
            else
            {
                TypeSpecial = Random.Range(0, 7);
            }
            itemGet.Information.numberSpecial = TypeSpecial;
            // Each special type has its own percent band, and the int Range upper bound is
            // exclusive. For example, case 0 gives 3 to 8, case 4 gives 20 to 25, case 6 gives 10
            // to 20 and case 7 gives 1 to 4.
            switch (TypeSpecial)
            {
                case 0:
                    randomPercent = Random.Range(3, 9);
                    break;
                case 1:
                    randomPercent = Random.Range(5, 11);
                    break;
                case 2:
                    randomPercent = Random.Range(2, 7);
                    break;
                case 3:
                    randomPercent = Random.Range(5, 11);
                    break;
                case 4:
                    randomPercent = Random.Range(20, 26);
                    break;
                case 5:
                    randomPercent = Random.Range(10, 16);
                    break;
                case 6:
                    randomPercent = Random.Range(10, 21);
                    break;
                case 7:
                    randomPercent = Random.Range(1, 5);
                    break;
            }
            itemGet.Information.percentSpecial = randomPercent;

            // Each jewel's 0 or 1 roll maps to one of two jewel types depending on the slot. Slots
            // 0 and 3 use types 1 and 3, while slots 1, 2 and 4 use types 0 and 2. With typeJ1
            // fixed at 0 during the tutorial, a weapon's first jewel is type 1. Other slot values
            // keep the jewel types that came from GetInfoItemBytype.
            switch (typesItemDrop)
            {
                case 0:
                    if (typeJ1 == 0)
                    {
                        itemGet.Information.typejewel1 = 1; 
                    }
                    else
                    {
                        itemGet.Information.typejewel1 = 3;  
                    }
                    if (typeJ2 == 0)
                    {
                        itemGet.Information.typejewel2 = 1; 
                    }
                    else
                    {
                        itemGet.Information.typejewel2 = 3; 
                    }
                    if (typeJ3 == 0)
                    {
                        itemGet.Information.typejewel3 = 1; 
                    }
                    else
                    {
                        itemGet.Information.typejewel3 =3;
                    }
                    break;
                case 1:
                    if (typeJ1 == 0)
                    {
                        itemGet.Information.typejewel1 = 0;
                    }
                    else
                    {
                        itemGet.Information.typejewel1 = 2; 
                    }
                    if (typeJ2 == 0)
                    {
                        itemGet.Information.typejewel2 = 0; 
                    }
                    else
                    {
                        itemGet.Information.typejewel2 = 2; 
                    }
                    if (typeJ3 == 0)
                    {
                        itemGet.Information.typejewel3 = 0; 
                    }
                    else
                    {
                        itemGet.Information.typejewel3 = 2; 
                    }
                    break;
                case 2:
                    if (typeJ1 == 0)
                    {
                        itemGet.Information.typejewel1 = 0;
                    }
                    else
                    {
                        itemGet.Information.typejewel1 = 2;
                    }
                    if (typeJ2 == 0)
                    {
                        itemGet.Information.typejewel2 = 0;
                    }
                    else
                    {
                        itemGet.Information.typejewel2 = 2;
                    }
                    if (typeJ3 == 0)
                    {
                        itemGet.Information.typejewel3 = 0;
                    }
                    else
                    {
                        itemGet.Information.typejewel3 = 2;
                    }
                    break;
                case 3:
                    if (typeJ1 == 0)
                    {
                        itemGet.Information.typejewel1 = 1;
                    }
                    else
                    {
                        itemGet.Information.typejewel1 = 3;
                    }
                    if (typeJ2 == 0)
                    {
                        itemGet.Information.typejewel2 = 1;
                    }
                    else
                    {
                        itemGet.Information.typejewel2 = 3;
                    }
                    if (typeJ3 == 0)
                    {
                        itemGet.Information.typejewel3 = 1;
                    }
                    else
                    {
                        itemGet.Information.typejewel3 = 3;
                    }
                    break;
                case 4:
                    if (typeJ1 == 0)
                    {
                        itemGet.Information.typejewel1 = 0;
                    }
                    else
                    {
                        itemGet.Information.typejewel1 = 2;
                    }
                    if (typeJ2 == 0)
                    {
                        itemGet.Information.typejewel2 = 0;
                    }
                    else
                    {
                        itemGet.Information.typejewel2 = 2;
                    }
                    if (typeJ3 == 0)
                    {
                        itemGet.Information.typejewel3 = 0;
                    }
                    else
                    {
                        itemGet.Information.typejewel3 = 2;
                    }
                    break;
            }
            // Copies every Information field, including the special and jewel values just written,
            // into a fresh Info for the new entry.
            Info info = Info.Create(itemGet.Information.color, itemGet.Information.levelUpgrade, itemGet.Information.hp, itemGet.Information.attack,
            itemGet.Information.armor,itemGet.Information.crit, itemGet.Information.coinCost, itemGet.Information.priceSell, itemGet.Information.levelWear,
            itemGet.Information.priceUpgrade, itemGet.Information.priceBuy, itemGet.Information.name, itemGet.Information.jewel1, itemGet.Information.jewel2,
            itemGet.Information.jewel3, itemGet.Information.typejewel1, itemGet.Information.typejewel2, itemGet.Information.typejewel3,itemGet.Information.numberSpecial,
            itemGet.Information.percentSpecial, itemGet.Information.Increase1, itemGet.Information.Increase2, itemGet.Information.Increase3);
            // DataController.ItemBags.Count is read before the Add below, so that argument equals
            // the index the new item takes in ItemBags. The hp, attack and armor values appear
            // both inside info and as separate trailing arguments.
            ItemController itemAdd = ItemController.Create(GameManager.CountList, IdItemdrop, typesItemDrop, info, 0, DataController.ItemBags.Count, 0, 0, itemGet.Information.hp , itemGet.Information.attack, itemGet.Information.armor);
            DataController.ItemBags.Add(itemAdd);
            DataController.ItemDropsInGamePlay.Add(itemAdd);
        }
        else
        {
            // Uses the InstanceEnemy object found in Start to report that the bag is full.
            Instance.GetComponent<InstanceEnemyController>().NotificeFullItem();
        }

    }

    /// <summary>
    /// When the drop touches a Platform-tagged collider, gravity and velocity are cleared. It is
    /// then snapped to y = -1.8 and z = 0, keeping its x, so it rests at a fixed height whatever
    /// its speed on contact.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "Platform") {
            gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
            gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            transform.position = new Vector3(transform.position.x, -1.8f, 0);
        }
    }
}
