/*
 * Keeps a hero's owned equipment split into worn and unworn lists, with one field per slot.
 * Loading fills possessEquipmentOrigin from EquipmentDataController, then a rebuild walks that
 * list to fill the slot fields, sort items into worn and unworn lists, and gather the skills of
 * worn gear. Equip, unequip, upgrade and sell change the in-memory lists, save through
 * EquipmentDataController, and ask CharacterStatSetting to recompute stats. Start loads once and
 * subscribes to GetEquipment, so every raise of that event reloads everything.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EquipmentController : MonoBehaviour {
    /// <summary>
    /// Set in Awake only while still null, so if a second controller wakes, the first one stays as
    /// instance.
    /// </summary>
    public static EquipmentController instance = null;
    private int heroId;
    /* current heroes equip */
    public Equipment equipWeapon;
    public Equipment equipHelmet;
    public Equipment equipArmor;
    public Equipment equipAmulet;
    public Equipment equipRing;

    /// <summary>
    /// possessEquipmentOrigin holds every owned item as loaded; possessEquipments holds the unworn
    /// ones and equipEquipments the worn ones.
    /// </summary>
    public List<Equipment> possessEquipmentOrigin = new List<Equipment>();
    public List<Equipment> possessEquipments = new List<Equipment>();
    public List<Equipment> equipEquipments = new List<Equipment>();
    public List<EquipmentAssociateSkill> equipmentAssociateSkills = new List<EquipmentAssociateSkill>();

    private void Awake() {
        /* instance */
        if(instance == null) {
            instance = this;
        }
    }

    private void Start() {
        SetPossessEquipments();

        SingletonComponent<EquipmentDataController>.Instance.GetEquipment += SetPossessEquipments;

        SetCurrentParticipateHeroEquipments();
    }

    public void SetPossessEquipments() {
        possessEquipmentOrigin.Clear();
        possessEquipments.Clear();
        // The loaded list replaces the origin list instead of being merged into it, so whatever
        // the data controller returns becomes the full set of owned items.
        possessEquipmentOrigin = SingletonComponent<EquipmentDataController>.Instance.LoadPossessEquipment();
        SetCurrentParticipateHeroEquipments();
    }

    public void SetCurrentParticipateHeroEquipments() {
        // The slot fields and both lists are reset here, so a rebuild never repeats an item.
        equipEquipments.Clear();
        possessEquipments.Clear();
        equipWeapon = null;
        equipHelmet = null;
        equipArmor = null;
        equipAmulet = null;
        equipRing = null;
        // If two items share a part_type and both have isEquip set, the later one ends up in the
        // slot field, yet both are added to equipEquipments.
        for (int i = 0; i < possessEquipmentOrigin.Count; i++) {
            if (possessEquipmentOrigin[i].isEquip) {
                if (possessEquipmentOrigin[i].part_type == "weapon") {
                    equipWeapon = possessEquipmentOrigin[i];
                } else if (possessEquipmentOrigin[i].part_type == "helmet") {
                    equipHelmet = possessEquipmentOrigin[i];
                } else if (possessEquipmentOrigin[i].part_type == "armor") {
                    equipArmor = possessEquipmentOrigin[i];
                } else if (possessEquipmentOrigin[i].part_type == "amulet") {
                    equipAmulet = possessEquipmentOrigin[i];
                } else if (possessEquipmentOrigin[i].part_type == "ring") {
                    equipRing = possessEquipmentOrigin[i];
                }
                equipEquipments.Add(possessEquipmentOrigin[i]);
            } else {
                possessEquipments.Add(possessEquipmentOrigin[i]);
            }
        }
        AddAssociateSkill();
    }

    public void AddAssociateSkill() {
        equipmentAssociateSkills.Clear();
        for (int i = 0; i < equipEquipments.Count; i++) {
            // Only items with a non-empty associateSkill produce an entry, one entry per worn
            // item.
            if (equipEquipments[i].associateSkill != string.Empty) {
                EquipmentAssociateSkill data = new EquipmentAssociateSkill();
                data.SetEquipmentAssociateSkill(equipEquipments[i]);
                equipmentAssociateSkills.Add(data);
            }
        }
    }

    public void RemoveDataPossessEquipments(Equipment data) {
        possessEquipments.Remove(data);
    }

    public void AddDataPossessEquipments(Equipment data) {
        possessEquipments.Add(data);
    }

    public void EquipEquipment(Equipment data) {
        // An item already in the slot is unequipped first, which saves it and recomputes stats on
        // its own, so swapping gear saves twice and recomputes stats twice.
        switch (data.part_type) {
            case "weapon":
                if(equipWeapon != null) {
                    UnequipEquipment(equipWeapon);
                }
                equipWeapon = data;
                break;
            case "helmet":
                if (equipHelmet != null) {
                    UnequipEquipment(equipHelmet);
                }
                equipHelmet = data;
                break;
            case "armor":
                if (equipArmor != null) {
                    UnequipEquipment(equipArmor);
                }
                equipArmor = data;
                break;
            case "amulet":
                if (equipAmulet != null) {
                    UnequipEquipment(equipAmulet);
                }
                equipAmulet = data;
                break;
            case "ring":
                if (equipRing != null) {
                    UnequipEquipment(equipRing);
                }
                equipRing = data;
                break;
        }
        // A part_type that matches no case still gets marked as worn and added to equipEquipments,
        // but no slot field points to it.
        data.isEquip = true;
        equipEquipments.Add(data);
        RemoveDataPossessEquipments(data);

        SingletonComponent<EquipmentDataController>.Instance.SavePossessEquipmentEquip(data);
        SingletonComponent<CharacterStatSetting>.Instance.SetEquipmentStat();
        AddAssociateSkill();
    }

    public void UnequipEquipment(Equipment data) {
        switch (data.part_type) {
            case "weapon":
                equipWeapon = null;
                break;
            case "helmet":
                equipHelmet = null;
                break;
            case "armor":
                equipArmor = null;
                break;
            case "amulet":
                equipAmulet = null;
                break;
            case "ring":
                equipRing = null;
                break;
        }
        data.isEquip = false;
        equipEquipments.Remove(data);
        AddDataPossessEquipments(data);
        SingletonComponent<EquipmentDataController>.Instance.SavePossessEquipmentUnEquip(data);
        SingletonComponent<CharacterStatSetting>.Instance.SetEquipmentStat();
        AddAssociateSkill();
    }

    public void EquipmentUpgrade(Equipment data) {
        // The grade is raised on the object in memory before it is saved; the reload that follows
        // rebuilds every list from what the data controller returns.
        data.grade ++;
        SingletonComponent<EquipmentDataController>.Instance.SavePossessEquipmentGrade(data);
        SetPossessEquipments();
        // Stats are recomputed only for worn items, since unworn gear does not add to them.
        if (data.isEquip) {
            SingletonComponent<CharacterStatSetting>.Instance.SetEquipmentStat();
        }
    }

    public void EquipmentSell(Equipment data) {
        // Selling worn gear first runs the unequip path, which clears the slot field for this
        // part_type, moves the item into possessEquipments, saves and recomputes stats; the sale is
        // then recorded and the item removed from the unworn list.
        if (data.isEquip) {
            UnequipEquipment(data);
        }
        SingletonComponent<EquipmentDataController>.Instance.SaveEquipmentSold(data);
        RemoveDataPossessEquipments(data);
    }
}
