/// <summary>
/// Goods row for equipment: goods id, three currency costs and appear_prob.
/// </summary>
public struct EquipmentGoodsData
{
    public int id;
    public string goods_id;
    public int cost_gold;
    public int cost_crystal;
    public int cost_magicite;
    public int appear_prob;
}
