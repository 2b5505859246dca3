using IxneLix.Common.Config;
using System.Collections.Generic;
using UnityEngine;

public static class Match3Config
{
    #region 格子 基础配置
    public static int MaxShowLayer = 50;
    #endregion

    #region Path 棋子下落表现
    /// <summary>
    /// 最大加速值
    /// </summary>
    public static int ChipSpawnAccelerationAdditive = 80;
    public static int ChipSpawnAccelerationMaxAdditive = 2500;
    /// <summary>
    /// 间隔时间xms判断一次是否需要加速
    /// </summary>
    public static int ChipSpawnDeltaFrame = 1;
    /// <summary>
    /// 棋子的下落速度
    /// </summary>
    public static int ChipFallingSpeed = 50;
    /// <summary>
    /// 下落加速度
    /// </summary>
    public static int ChipFallingAccelerationPerFrame = 30;
    /// <summary>
    /// 棋子最大速度
    /// </summary>
    public static int ChipFallingMaxSpeed = 400;
    /// <summary>
    /// 棋子距离对速度的影响(一格变化的速度值)
    /// </summary>
    public static int ChipFallingSpeedDistFactor = 1;
    /// <summary>
    /// 棋子直线下落的长度
    /// </summary>
    public static int FallingStraightLen = 2000;
    /// <summary>
    /// 棋子斜线下落的长度
    /// </summary>
    public static int FallingDiagonalLen = 2700;
    /// <summary>
    /// cell从一个被下落的状态到等待出现棋子的状态的等待时间
    /// </summary>
    public static int CellStateFilledToWaitLockFrame = 5;
    /// <summary>
    /// 棋子向上弹的速度
    /// </summary>
    public static float ChipLandKickBackSpeed = 100f;
    /// <summary>
    /// 棋子向上弹的重力
    /// </summary>
    public static float ChipKickBackGravity = 9.8f;
    /// <summary>
    /// 落地形变时浮动的高度
    /// </summary>
    public static float ChipLandPunchDistance = 0.15f;
    /// <summary>
    /// 落地形变时弹动几次
    /// </summary>
    public static int ChipLandPunchVibrato = 4;
    /// <summary>
    /// 落地形变几秒动画
    /// </summary>
    public static float ChipLandPunchTime = 0.87f;
    /// <summary>
    /// 斜向掉落时是在斜向冲量基础上的随机倾斜范围
    /// </summary>
    public static float ChipDiagonalAngle = 5f;
    /// <summary>
    /// 斜向掉落时倾斜到degree时消耗时间
    /// </summary>
    public static float ChipDiagonalTime = 0.17f;
    /// <summary>
    /// 斜线落下后形变时的纠正时间，纠正时间要大于间隔时间，否则会出现形变不动后才朝向变化的效果
    /// </summary>
    public static float ChipDiagonalLandPunchTime = 0.3f;
    /// <summary>
    /// 斜向掉落时形变的弧度
    /// </summary>
    public static float ChipDiagonalLandPunchAngle = 8f;
    /// <summary>
    /// 斜向掉落时形变的的次数
    /// </summary>
    public static int ChipDiagonalLandVibrato = 3;

    #endregion

    #region 格子 Destroy相关参数
    /// <summary>
    /// 格子消除后锁住时间
    /// </summary>
    public static int CellDestroyLockFrame = 20;
    /// <summary>
    /// 摧毁保护时间,已废弃,实际时间走的是ChipDamageProtectFrame
    /// </summary>
    public static int CellDestroyByBombProtectFrame = 30;
    /// <summary>
    /// 产生Bonus的情况下的摧毁保护时间
    /// </summary>
    public static int CellSpawnBonusFrame = 20;
    /// <summary>
    /// Wall单块的保护时间
    /// </summary>
    public static int WallDestroyProtectFrame = 30;
    /// <summary>
    /// 炸弹引爆火箭时,爆炸的保护时间
    /// </summary>
    public static int CellDestroyByRocketBombProtectFrame = 20;
    #endregion

    #region 炸弹 相关参数
    /// <summary>
    /// 炸弹x炸弹的特效播放总时间
    /// </summary>
    public static int BombBombAnimFrame = 30;
    /// <summary>
    /// 炸弹x炸弹的特效播放总时间
    /// </summary>
    public static int BombBombFireFrame = 30;
    /// <summary>
    /// 单个Bomb播放动画时间，配合手动表格上的帧数得到真实的播放总时间
    /// </summary>
    public static int BombAnimFrame = 20;
    /// <summary>
    /// 炸弹爆炸扩散速度
    /// </summary>
    public static int BombExplosionSpreadSpeed = 600;
    /// <summary>
    /// 炸弹爆炸后波浪延缓时间
    /// </summary>
    public static int BombWaveDelayFrame = 0;
    /// <summary>
    /// 炸弹爆炸和波浪的间隔时间，配合曲线影响波浪的速度
    /// </summary>
    public static int BombWaveFrame = 8;
    /// <summary>
    /// 炸弹爆炸弹回到正常大小的时间
    /// </summary>
    public static int BombWaveSpringbackFrame = 3;
    /// <summary>
    /// 炸弹爆炸二次爆炸延缓时间
    /// </summary>
    public static int BombBombSecondExplodeDelayFrame = 25;
    #endregion

    #region 火箭 相关参数
    /// <summary>
    /// 火箭碰触时的间隔时间
    /// </summary>
    public static int RocketHitIntervalFrame = 1;
    /// <summary>
    /// 火箭爆炸相关参数
    /// </summary>
    public static int RocketExplodeDelayFrame = 14;
    /// <summary>
    /// 火箭爆炸延迟时间
    /// </summary>
    public static int RocketEffectExplodeDelayFrame = 2;
    /// <summary>
    /// 火箭x火箭燃烧时间
    /// </summary>
    public static int RocketRocketFireFrame = 50;
    #endregion

    #region 格子 产生和伤害保护时间
    /// <summary>
    /// 棋子产生的保护时间
    /// </summary>
    public static int ChipGenerateProtectFrame = 35;
    /// <summary>
    /// 棋子伤害的保护时间
    /// </summary>
    public static int ChipDamageProtectFrame = 35;
    /// <summary>
    /// 棋子伤害推进的保护时间
    /// </summary>
    public static int ChipDamageByFlightProtectFrame = 35;
    #endregion

    #region 彩虹 爆炸相关参数
    /// <summary>
    /// 彩虹x彩虹特效动画总时间
    /// </summary>
    public static int RainbowRainbowAnimFrame = 145;
    /// <summary>
    /// 彩虹和彩虹的爆炸扩散速度
    /// </summary>
    public static int RainbowRainbowExplosionSpreadSpeed = 300;
    /// <summary>
    /// 彩虹闪电的间隔时间
    /// </summary>
    public static int RainbowLightningIntervalFrame = 5;
    /// <summary>
    /// 彩虹闪电的飞行速度 ms/10gird
    /// </summary>
    public static int RainbowLightningSpeed = 4000;
    /// <summary>
    /// 最急烈光波的发射至少要多少帧
    /// </summary>
    public static int RainbowLightningMinNeedFrame = 10;
    /// <summary>
    /// 彩虹光波发射后冻结时间
    /// </summary>
    public static int RainbowWaitAfterLightningFrame = 15;
    /// <summary>
    /// 彩虹光波发射后多少帧开始消除被选择格子
    /// </summary>
    public static int RainbowDestroyColorChipFrame = 15;
    /// <summary>
    /// 彩虹光波发出后多少帧开始离开
    /// </summary>
    public static int RainbowFireBonusDeltaFrame = 10;
    #endregion

    #region 风筝 飞行相关参数
    /// <summary>
    /// 风筝飞行速度
    /// </summary>
    public static int KiteFlySpeed = 160;
    /// <summary>
    /// 风筝飞行最少msk
    /// </summary>
    public static int KiteFlyMinNeedFrame = 50;
    /// <summary>
    /// 风筝起飞火花时间
    /// </summary>
    public static int KiteFireEffectFrame = 40;
    /// <summary>
    /// 风筝起飞延迟
    /// </summary>
    public static int KiteFlyDelayFrame = 26;
    /// <summary>
    /// 风筝起飞
    /// </summary>
    public static int KiteLaunchFrame = 15;
    /// <summary>
    /// 风筝降落
    /// </summary>
    public static int KiteLandFrame = 20;
    /// <summary>
    /// 风筝飞行后碰撞爆炸延迟时间
    /// </summary>
    public static int KiteFlyEndTriggerDelayFrame = 10;
    #endregion

    #region 功能 相关参数
    /// <summary>
    /// 无操作的时间间隔
    /// </summary>
    public static float SwapTipWaitTimeAfterStable = 5f;
    /// <summary>
    /// 提示闪烁时间
    /// </summary>
    public static float SwapTipDuration = 5f;
    /// <summary>
    /// 提示闪烁间隔时间
    /// </summary>
    public static float SwapTipIntervalTime = 10f;
    #endregion

    #region 完美组合 相关参数
    /// <summary>
    /// 炸弹x火箭的 联动
    /// </summary>
    public static int BombRocketCombineFrame = 35;
    /// <summary>
    /// 炸弹x火箭转H或V的间隔
    /// </summary>
    public static int BombRocketHVIntervalFrame = 20;
    /// <summary>
    /// 风筝x火箭，风筝落下后火箭延迟出现的时间
    /// </summary>
    public static int KiteRocketRocketEffectDelayFrame = 10;
    #endregion


    #region 动作 相关参数
    /// <summary>
    /// 交换成功后的停顿时间
    /// </summary>
    public static int SuccessSwapFrame = 12;
    /// <summary>
    /// 交换失败后的停顿时间
    /// </summary>
    public static int FailSwapFrame = 20;
    /// <summary>
    /// 结算步数的间隔
    /// </summary>
    public static int SettlementStepsIntervalFrame = 13;
    /// <summary>
    /// 结束动画里每个bonus的间隔
    /// </summary>
    public static int EndingTriggerBonusIntervalFrame = 13;
    #endregion

    #region 特效名字
    /// <summary>
    /// 炸弹爆炸
    /// </summary>
    public static string BombEffect = "bomb_fire";
    /// <summary>
    /// 炸弹x炸弹 动画支持topmost
    /// </summary>
    public static string BombBombEffect = "bomb_bomb";
    /// <summary>
    /// 炸弹x炸弹的掉落印记
    /// </summary>
    public static string BombImprint = "bomb_black";
    /// <summary>
    /// 炸弹x火箭的 联动
    /// </summary>
    public static string BombRocketCombineEffect = "effect_xuli";
    /// <summary>
    /// 炸弹 闲置动画
    /// </summary>
    public static string BombIdleEffect = "effect_idle_bomb";
    /// <summary>
    /// 水平火箭 动画
    /// </summary>
    public static string HRocketEffect = "rocket_h";
    /// <summary>
    /// 垂直火箭 动画
    /// </summary>
    public static string VRocketEffect = "rocket_v";
    /// <summary>
    /// 火箭爆炸动画
    /// </summary>
    public static string RocketExplodeEffect = "rocket_explode";
    /// <summary>
    /// 火箭x火箭 动画
    /// </summary>
    public static string RocketRocketEffect = "rocket_black";
    /// <summary>
    /// 彩虹光波 动画
    /// </summary>
    public static string RainbowEffect = "claws_fire";
    /// <summary>
    /// 彩虹发射爆炸效果
    /// </summary>
    public static string RainbowFireExplode = "effect_claws_fire_explode";
    /// <summary>
    /// 彩虹闪电 动画
    /// </summary>
    public static string RainbowLightningEffect = "claws_lightning";
    /// <summary>
    /// 彩虹闪电 动画
    /// </summary>
    public static string RainbowLightPathEffect = "claws_path";
    /// <summary>
    /// 彩虹结束动画
    /// </summary>
    public static string RainbowEndEffect = "effect_claws_disappear";
    /// <summary>
    /// 彩虹 闲置动画
    /// </summary>
    public static string RainbowIdleEffect = "effect_idle_claws";
    /// <summary>
    /// 彩虹x彩虹的绑定后释放前特效
    /// </summary>
    public static string RainbowRainbowCombineEffect = "effect_claws_xuli";
    /// <summary>
    /// 彩虹x彩虹 动画
    /// </summary>
    public static string RainbowRainbowFireEffect = "effect_claws+claws";
    /// <summary>
    /// 彩虹烈光目标闪光独立特效
    /// </summary>
    public static string RainbowChipFlash = "claws_flash";
    /// <summary>
    /// 生成之前的特效
    /// </summary>
    public static string BonusSpawnEffect = "effect_Synthesis";
    /// <summary>
    /// 特效生成的飘带特效
    /// </summary>
    public static string ChipCombineBonusEffect = "effect_Streamer";
    /// <summary>
    /// 棋子变道具后的闪光特效
    /// </summary>
    public static string ChipCombineBonusFlash = "effect_disappear_flash";
    /// <summary>
    /// 特效到达表格后飘带断裂时的特效
    /// </summary>
    public static string StepToBonus = "effect_Step_count";
    /// <summary>
    /// 落水特效
    /// </summary>
    public static string WaterEffect = "effect_water";
    /// <summary>
    /// 传送门idle动画(入)
    /// </summary>
    public static string PortalInIdleEffect = "effect_Wormhole_blue_idle";
    /// <summary>
    /// 传送门fire动画(入)
    /// </summary>
    public static string PortalInFireEffect = "effect_Wormhole_blue_fire";
    /// <summary>
    /// 传送门idle动画(出)
    /// </summary>
    public static string PortalOutIdleEffect = "effect_Wormhole_pink_idle";
    /// <summary>
    /// 传送门fire动画(出)
    /// </summary>
    public static string PortalOutFireEffect = "effect_Wormhole_pink_fire";
    /// <summary>
    /// 棋子交换特效
    /// </summary>
    public static string SwapEffect = "effect_switch";
    /// <summary>
    /// 风筝 动画
    /// </summary>
    public static string KiteEffect = "kite_fire";
    /// <summary>
    /// 风筝飞行的trail特效
    /// </summary>
    public static string KiteTrailEffect = "kite_trail";
    /// <summary>
    /// 风筝 飞行动画
    /// </summary>
    public static string KiteFlyingPrefab = "kite_fly";
    /// <summary>
    /// 风筝 魔法特效
    /// </summary>
    public static string KiteFireEffect = "effect_kite";
    /// <summary>
    /// 风筝 拉尾巴的特效
    /// </summary>
    public static string KiteBombTrail = "effect_K+B_fire";
    /// <summary>
    /// 风筝 xxx 魔法特效
    /// </summary>
    public static string KiteCombinePrefab = "kite_combine";
    /// <summary>
    /// 风筝 魔法提示特效
    /// </summary>
    public static string RedCarpetSignPrefab = "redcarpet_sign";
    #endregion

    #region 曲线名字
    /// <summary>
    /// 指定曲线 道具作用波浪延缓时间， x:0-1 y:0-1
    /// </summary>
    public static string BombWaveCurve = "bombWaveCurve";
    /// <summary>
    /// 初始的圣甲虫收集曲线
    /// </summary>
    public static string DonutsCollectCurve = "donutsCollectCurve";
    public static string ReshuffleScaleCurve = "reshuffleScaleCurve";
    /// <summary>
    /// 指定曲线 道具作用波浪延缓时间， x:0-1 y:0-1
    /// </summary>
    public static string RocketWaveCurve = "rocketWaveCurve";
    /// <summary>
    /// 指定曲线 风筝飞行曲线（世界坐标系 z轴无效 起点到target）
    /// </summary>
    public static string KiteFlyingCurve = "kiteFlyingCurve";
    #endregion

    #region Config
    /// <summary>
    /// 选择时的最短时间，配合棋子放大效果，实际始终大于CellSelectTime的1.5倍
    /// </summary>
    public static float CellSelectTime = 2;
    /// <summary>
    /// 可收集特效飞到收集器上的时间
    /// </summary>
    public static int CollectFlyFrame = 50;
    /// <summary>
    /// 花坛锁定时间
    /// </summary>
    public static int FlowerbedLockFrame = 100;
    /// <summary>
    /// 水管水流流动时间
    /// </summary>
    public static int PipesWaterFlowFrame = 30;
    /// <summary>
    /// 刷子的收集时间，问文案确定的结果
    /// </summary>
    public static int StepToBonusFrame = 60;
    #endregion

    #region 一大堆Dic
    /// <summary>
    /// 道具idle 循环特效
    /// </summary>
    public static Dictionary<uint, string> BonusIdleEffect = new Dictionary<uint, string>() {
        { 9, "effect_idle_bomb" },
        { 12, "effect_idle_claws" },
    };
    /// <summary>
    /// 消除特效
    /// </summary>
    public static Dictionary<uint, string> DestroyChipEffect = new Dictionary<uint, string>() {
        { 1, "effect_hit" },
        { 2, "effect_hit" },
        { 3, "effect_hit" },
        { 4, "effect_hit" },
        { 5, "effect_hit" },
        { 6, "effect_hit" },
    };
    public static Dictionary<uint, string> LockByRainbowEffect = new Dictionary<uint, string>() {
        { 1, "claws_hit_yellow" },
        { 2, "claws_hit_yellow" },
        { 3, "claws_hit_yellow" },
        { 4, "claws_hit_yellow" },
        { 5, "claws_hit_yellow" },
        { 6, "claws_hit_yellow" },
    };
    /// <summary>
    /// 游戏块被消除特效
    /// </summary>
    public static Dictionary<uint, string> DestroyChipDefaultEffect = new Dictionary<uint, string>(){
        { 1, "destroy_blue_1" },
        { 2, "destroy_green" },
        { 3, "destroy_pink" },
        { 4, "destroy_blue" },
        { 5, "destroy_red" },
        { 6, "destroy_yellow" },
        { 43, "effect_mailbox" },
        { 50, "effect_mailbox" },
        { 10, "rocket_black" },
        { 11, "rocket_black_v" },
    };
    /// <summary>
    /// 块状物闲置动画名
    /// </summary>
    public static Dictionary<uint, string[]> BlockIdleAnimName = new Dictionary<uint, string[]>(){
        { 16, new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty } },
        { 49, new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty } },
        { 17, new string[] { string.Empty, string.Empty } },
        { 19, new string[] { "stop1", "stop2" } },
    };
    /// <summary>
    /// 块状物被消除特效
    /// </summary>
    public static Dictionary<uint, string[]> DestroyBlockEffect = new Dictionary<uint, string[]>(){
        { 16, new string[] { "effect_box_1", "effect_box_2", "effect_box_3", "effect_box_4", "effect_box_5"  } },
        { 49, new string[] { "effect_box_1", "effect_box_2", "effect_box_3", "effect_box_4", "effect_box_5"  } },
        { 17, new string[] { "effect_element_ice_2", "effect_element_ice_2" } },
        { 19, new string[] { "effect_rope", "effect_rope" } },
        { 14, new string[] { null, "effect_eraser_1", "effect_eraser_2", "effect_eraser_3" } },
        { 44, new string[] { "effect_leaf", "effect_leaf" } },
        { 28, new string[] { null, "effect_pipe_1", "effect_pipe_2" } },
    };
    public static Dictionary<uint, string[]> PressChipEffect = new Dictionary<uint, string[]>(){
        { 17, new string[] { "effect_element_ice_0", "effect_element_ice_1" } },
    };
    public static Dictionary<uint, string[]> PressChipAnim = new Dictionary<uint, string[]>(){
        { 19, new string[] { "shake2-1", "shake2" } },
        { 46, new string[] { "click", "click", "click", "click", "click", "click", "click", "click", "click" } },
        { 21, new string[] { "click_1", "click_2", "click_3", "click_4", "click_5" } },
    };

    #endregion

    public static Quaternion KiteFlyingOriginRotation = Quaternion.Euler(0, 0, 26);

    #region Score Config
    /// <summary>
    /// 同入口连续消除计算得分的最大次数
    /// </summary>
    public static int MaxSequenceMatchTimes = 4;

    /// <summary>
    /// 在表格计算分数
    /// </summary>
    public static bool OpenScore = false;
    /// <summary>
    /// 消除基础分
    /// </summary>
    public static Dictionary<EBonusType, int> MatchBaseScore = new Dictionary<EBonusType, int>() {
        {EBonusType.Bonus_None,    60},
        {EBonusType.Bonus_HRocket, 100},
        {EBonusType.Bonus_VRocket, 100},
        {EBonusType.Bonus_Kite,    100},
        {EBonusType.Bonus_Bomb,    150},
        {EBonusType.Bonus_Rainbow, 300},
    };
    /// <summary>
    /// 收集结算所得分数
    /// </summary>
    public static int[] SettlementStepScores = new int[] { 2500, 5000, 7500, 10000 };
    /// <summary>
    /// 指定（通常指障碍物）块状物消除时的奖励
    /// </summary>
    public static Dictionary<uint, int> DestroyChipScores = new Dictionary<uint, int>() {};
    /// <summary>
    /// 道具的奖励分数
    /// </summary>
    public static int BonusScore = 60;

    #endregion

    public static uint ColorChipGroupIndex = 11;

    public static int ConveyorBeltMoveFrame = 30;

    public static int HenhouseSpawnFrame = 30;

    #region BoosterConfig
    /// <summary>
    /// 使用预先购买的boost 的保护时间
    /// </summary>
    public static int UseFrontBoosterFrame = 60;
    #endregion

    #region UIMessage
    public static int UILevelCompletedShowFrame = 170;
    public static int UILevelStartShowFrame = 170;
    #endregion

    public static void Init(PBGameConfig config)
    {
    }
}
