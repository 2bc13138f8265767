/// <summary>
/// Plain record of one magicite shop entry: its step, goods kind, goods id and cost.
/// </summary>
public class MagiciteGoodsData
{
    public enum Goods_Type
    {
        equipment,
        skill
    }
    public int id;
    public int step;
    public MagiciteGoodsData.Goods_Type goods_type;
    public string goods_id;
    public int cost;
}
