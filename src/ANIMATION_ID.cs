/// <summary>
/// Idle...
/// </summary>
public enum ANIMATION_ID
{
    /// <summary>
    /// None is 0, so a default field means no animation. Idle variant n has the value n + 1, for
    /// example Idle_9 is 10.
    /// </summary>
    None = 0,
    Idle_0 = 1,
    Idle_1 = 2,
    Idle_2 = 3,
    Idle_3 = 4,
    Idle_4 = 5,
    Idle_5 = 6,
    Idle_6 = 7,
    Idle_7 = 8,
    Idle_8 = 9,
    Idle_9 = 10,
    // 125，移动动画顺序特殊，勿动 
    Stand_NoBattle = 11,
    /// <summary>
    /// In each stand/walk pair the walk value is the stand value plus one, for example Stand_Battle
    /// 13 and Walk_Battle 14.
    /// </summary>
    Walk_NoBattle = 12,
    Stand_Battle = 13,
    Walk_Battle = 14,
    Ride_Stand_NoBattle = 15,
    Ride_Walk_NoBattle = 16,
    Ride_Stand_Battle = 17,
    Ride_Walk_Battle = 18,
    Hit = 19,
    HitBack = 20,
    Hit_Out_Fly_Down = 21,
    Hit_Out_Get_Up = 22,
    Vertigo = 23,
    Death_Ride = 24,
    Death_Normal = 25,
    StandOutWeapon = 26,
    RunOutWeapon = 27,
    StandInWeapon = 28,
    RunInWeapon = 29,
}
