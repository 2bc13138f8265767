using UnityEngine;

//다량의 상수 레벨밸런스모음
public class ConstantData : SingletonComponent<ConstantData> {
	//로비 브금
	public static string lobbyBackgroundMusic = string.Empty;

	//첫 시작시 고용된 용병
	public static int firstHeroId = 10001;
    public static int firstHeroLevel = 1;

	public static int firstHeroCardCount = 0;

	public static int equipSkillCount = 8;
	public static int addEquipSkillCountCost = 50;

	//영웅 최대레벨
	public static int maxLevel = 1000;

	//레벨업 기본 코스트
	public static int levelUpBasicCost = 100;
	//레벨업 코스트 증가량
	public static float levelUpCostFactor = 50;
	//레벨업 5배수에 코스트 증가
	public static float levelUpCost5LvFactor = 1.15f;

	//레벨당 각 스텟 증가
	public static float hpIncreaseLevelUp = 5;
	public static float atkIncreaseLevelUp = 0.5f;
	public static float defIncreaseLevelUp = 0;
	public static float atkSpdIncreaseLevelUp = 0;

	//1레벨당 주는 경험치
	public static float giveExpIncreasePerLevel = 1.1f;
	//1티어당 장비의 스텟 증가
	public static float equipmentIncreaseStatPerGrade = 1.05f;

	//1%크리스탈로 구매가능한 특수상자 확률
	public static int special_goods_cost_crystal_prob = 20;

	//각 나타값 고젇에 비용 * 티어를 더한 상수
	public static int[] equipment_goods_cost_gold_by_tier = { 100, 200, 300, 400, 500 };
	public static int[] equipment_goods_cost_crystal_by_tier = { 100, 200, 300, 400, 500 };

	//각 나타값 고젇에 비용 * 티어를 더한 상수
	public static int[] skill_goods_cost_gold_by_tier = { 100, 200, 300, 400, 500 };
	public static int[] skill_goods_cost_crystal_by_tier = { 100, 200, 300, 400, 500 };

	//전문상인 리스트 갯수
	public static int special_goods_list_count = 8;
	//전문상인 리스트 갱신시간(초) 30분
	public static int special_goods_change_time_seconds = 1800;
	//전문상인 리스트 갱신 비용
	public static int special_goods_change_cost = 200;

	//던전 티켓 비용
	public static int dungeon_ticket_price = 50;
	//던전 티켓 충전 시간(초) 200분
	public static int dungeon_ticket_charge_time_seconds = 12000;
	//던전 최대 티켓 수(최대 5장)
	public static int dungeon_ticket_max_count = 5;
	//마법석 리스트 갯수
	public static int magicite_goods_list_count = 3;

	//장비상점 아이템 갯수
	public static int equipment_shop_goods_count = 6;
	//장비 상점 아이템 변경 비용 20 크리스탈
	public static int equipment_shop_change_list_cost = 20;
	//부가상자 초기화 충전 시간(초)
	public static int ad_goods_time_after_show1 = 600;
	public static int ad_goods_time_after_show2 = 600;
	public static int ad_goods_time_after_show3 = 1200;
}
