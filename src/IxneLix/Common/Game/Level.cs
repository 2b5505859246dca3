/*
 * Builds a level's subsystems from its settings in Setup and announces the start in Start. Setup's
 * order matters: the chess board takes the birth point setting built before it, and the boosters
 * take the board. The setup event and the FSM setup run only after every subsystem exists.
 */
using System;

namespace IxneLix.Common.Game
{
  public class Level : LevelListenerBindPBData<Config.PBLevelSetting>
  {
    public Level(Config.PBLevelSetting data) : base(data)
    {
    }

    public DropTableSet DropTables { get; private set; }
    public ChessBoard ChessBoard { get; private set; }
    public LevelGoal LevelGoal { get; private set; }
    public BirthPatternGroupTables BirthPatternGroupTables { get; private set; }

    public Cameraman Cameraman { get; private set; }
    public HeroPower HeroPower { get; private set; }
    public BirthPointSetting birthPointSetting { get; private set; }
    public Reshuffle Reshuffle { get; private set; }
    public Boosters Boosters { get; private set; }
    public UInt32 SwapTipId { get; private set; }

    public override void Setup()
    {
      DropTables = new DropTableSet();
      DropTables.SetupDropTables(Data.drop_table);

      LevelGoal = new LevelGoal(Data.level_goal, Match3Config.OpenScore);

      BirthPatternGroupTables = new BirthPatternGroupTables();
      BirthPatternGroupTables.Setup(Data.pattern_group);

      birthPointSetting = new BirthPointSetting();
      // The random callbacks look up LevelController's instance each time they run, so they draw
      // from whatever generator it holds at that moment.
      birthPointSetting.Init(Data.drop_table, Data.pattern_group,
        (uint maxRange) => { return SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt(maxRange); });

      Cameraman = new Cameraman(Data.cameras, Data.chess_board, Game.Cameraman.Anchor.LeftBottom);

      Reshuffle = new Reshuffle();
      Reshuffle.Init((uint maxRange) => { return SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt(maxRange); });

      ChessBoard = new ChessBoard(Data.chess_board, birthPointSetting);
      ChessBoard.Setup();

      var cfgProduct = SingletonBase<GlobalProfileData>.GetInstance().BoostersProducts;
      Boosters = new Boosters(cfgProduct, this.ChessBoard);

      // Only the first hero marked best is used. With no such hero, HeroPower stays null, which
      // KiteTargetRule checks before using it.
      if (Data.hero != null && Data.hero.heroes.Count > 0)
      {
        foreach (var hero in Data.hero.heroes)
        {
          //启用一个英雄
          if (hero.best)
          {
            HeroPower = new HeroPower(hero);
            break;
          }
        }
      }

      SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseLevelSetup(this);

      SingletonDestroyOnLoad<FSMManager>.Inst.Setup(ChessBoard);
    }

    public override void Start()
    {
      SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseLevelStart(this);
      // The level id fills the first of three payload slots, and the other two are null.
      Utility.MonoBehaviourSingle<ClientEvents.ClientEventManager>.GetInstance().PushEvent(NetManagertoLua.GameEventID
        .E_Match3_LevelStart, true, 0, new object[] { Data.level_id, null, null });
    }
  }
}
