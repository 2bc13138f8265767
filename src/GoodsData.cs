/*
 * Builds the display and pricing record for one shop item, filling it from an equipment or skill
 * goods row, a relic flag, or one of two fixed ad-reward chests. Each Set method writes only the
 * fields it names, so values from an earlier call on the same instance stay in place. Text for ad
 * goods comes from the string table by key.
 */
using System;

public class GoodsData
{
	public GoodsData.Type type;
	public string slot_resource;
	public string str_name;
	public string str_desc;
	public string icon_resource;
    public string reward_name;
    public GoodsData.CostType cost_type;
    public int cost;
    public Chest.Type chestType;
    public bool isSold;
    public enum Type
    {
        ad,
        equipment,
        skill,
        relic
    }
    public enum CostType
    {
        ad,
        gold,
        crystal,
        magicite
    }
    public void SetEquipmentGoods(EquipmentGoodsData data)	
    {
        EquipmentData equipmentData = LoadEquipmentData.instance.dicEquipments[data.goods_id];
        this.type = GoodsData.Type.equipment;
        this.slot_resource = equipmentData.tier;
        this.icon_resource = equipmentData.tier;
        this.reward_name = data.goods_id;
        // The three cost checks run in order and each positive price overwrites the one before, so
        // magicite beats crystal and crystal beats gold; with gold 100 and crystal 20 the item
        // costs 20 crystal. With no positive price, cost_type and cost keep their previous values,
        // which on a new instance are ad and 0.
        if (data.cost_gold > 0)
        {
            this.cost_type = GoodsData.CostType.gold;
            this.cost = data.cost_gold;
        }
        if (data.cost_crystal > 0)
        {
            this.cost_type = GoodsData.CostType.crystal;
            this.cost = data.cost_crystal;
        }
        if (data.cost_magicite > 0)
        {
            this.cost_type = GoodsData.CostType.magicite;
            this.cost = data.cost_magicite;
        }
	}
	public void SetSkillGoods(SkillGoodsData data)	
    {
        LoadSkillData.SkillData skillData = LoadSkillData.instance.dicSkills[data.goods_id];
        this.type = GoodsData.Type.skill;
        // The skill's condition value picks the slot art, while the icon comes from its own
        // resource field.
        this.slot_resource = skillData.condition;
        this.icon_resource = skillData.iconResource;
        this.reward_name = skillData.id;
        if (data.cost_gold > 0)
        {
            this.cost_type = GoodsData.CostType.gold;
            this.cost = data.cost_gold;
        }
        if (data.cost_crystal > 0)
        {
            this.cost_type = GoodsData.CostType.crystal;
            this.cost = data.cost_crystal;
        }
        if (data.cost_magicite > 0)
        {
            this.cost_type = GoodsData.CostType.magicite;
            this.cost = data.cost_magicite;
        }
	}
	public void SetRelic()	
    {
        this.type = GoodsData.Type.relic;
	}
	public void SetAdGoods1()	
    {
        this.chestType = Chest.Type.gold;
        this.type = GoodsData.Type.ad;
        this.str_name = LoadStringData.instance.LoadStringDataFromXML("str_name_ad_goods1");
        this.str_desc = LoadStringData.instance.LoadStringDataFromXML("str_desc_ad_goods1");
        this.icon_resource = "icon_ad_goods1";
        this.reward_name = "ad_goods1";
        // Ad goods set no cost; the price is watching an ad, so cost keeps whatever it held.
        this.cost_type = GoodsData.CostType.ad;
	}
	public void SetAdGoods2()	
    {
        this.chestType = Chest.Type.gold;
        this.type = GoodsData.Type.ad;
        this.str_name = LoadStringData.instance.LoadStringDataFromXML("str_name_ad_goods2");
        this.str_desc = LoadStringData.instance.LoadStringDataFromXML("str_desc_ad_goods2");
        this.icon_resource = "icon_ad_goods2";
        this.reward_name = "ad_goods2";
        this.cost_type = GoodsData.CostType.ad;
	}
}
