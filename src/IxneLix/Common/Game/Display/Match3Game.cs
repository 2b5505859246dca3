/*
 * Drives startup of a match-3 board scene. Once the Lua side reports ready, it creates one
 * instance of each board effect and wires the main camera, the scene's Canvas and the serialized
 * roots into the Spawner singleton. It then sets up the level controllers and frame scheduler,
 * opens the hero-power and score panels through the Lua bridge, starts the level and builds a
 * GameCtrl over the serialized GamePanel. A static Instance exposes the live component, and a hide
 * client event toggles the camera. Effect instances go back to their managers' caches 0.2 seconds
 * after setup, and GameCtrl is destroyed with the component.
 */
using UnityEngine;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Game.UI;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using IxneLix.Common.Resource;
using System.Collections;

namespace IxneLix.Common.Game.Display
{
    public class Match3Game : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; with more than one Match3Game alive it holds
        /// whichever woke last, and destroying any one of them sets it to null.
        /// </summary>
        public static Match3Game Instance { get; private set; }

        void Awake()
        { 
            Instance = this;
            // Registration stays for the component's lifetime and is paired with the
            // UnRegisterEvent call in OnDestroy, which passes the same event type and handler.
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent(EventType.hide,Showcamera);
        }

        void OnDestroy()
        {
            Instance = null;
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent(EventType.hide,Showcamera);
            // GameCtrl is only created near the end of LoadScene, so it is still null if the
            // object is destroyed before the Lua side finished initializing.
            if (GameCtrl != null)
            {
                GameCtrl.Destroy();
            }
        }

        void Start()
        {
            // Setup runs as a coroutine because it has to wait, frame by frame, for
            // LuaFramework.GameManager.initialize.
            StartCoroutine(LoadScene());
        }

        public Transform Root;
        public Transform HeroPowerRoot;
        [SerializeField]
        private GamePanel GamePanel;
        /// <summary>
        /// Null until LoadScene has finished setting up and starting the level.
        /// </summary>
        public GameCtrl GameCtrl { get; private set; }
        public SpriteMask chessboardMask;
        /// <summary>
        /// The five curve objects stay null until their PrefabResMgr.Load callbacks in InitAllEff
        /// have run.
        /// </summary>
        public GameObject BombWaveCurve { get; private set; }
        public GameObject RocketWaveCurve { get; private set; }
        public GameObject ReshuffleScaleCurve { get; private set; }
        public GameObject DonutsCollectCurve { get; private set; }
        public GameObject KiteFlyingCurve { get; private set; }
        private Canvas m_UiRoot;
        private Camera m_Camera;
        private SpineInstance t_spine;
        private SpineInstance t_kiteCombineR;
        private ParticleInstance t_KiteEffect_1;
        private ParticleInstance t_KiteEffect_2;
        private ParticleInstance t_BombEffect;
        private ParticleInstance t_HRocketEffect;
        private ParticleInstance t_VRocketEffect;
        private ParticleInstance t_RocketExplode;

        private ParticleInstance t_RainbowEffect_1;
        private ParticleInstance t_RainbowEffect_2;
        private ParticleInstance t_RainbowEffect_3;
        private ParticleInstance t_RainbowEffect_4;

        private ParticleInstance t_SwapEffect;

        /// <summary>
        /// NonSerialized keeps Unity from saving or overriding it from the scene, so every instance
        /// starts at 1.12.
        /// </summary>
        [System.NonSerialized]
        public float Size = 1.12f;

        /// <summary>
        /// Requests one instance of each kite, bomb, rocket, rainbow and swap effect on the
        /// ChessBoard layer, placed at (1000, 1000, 1000), and starts loading the five curve
        /// prefabs; ClearAllEff later hands the effect instances to the managers' caches.
        /// </summary>
        void InitAllEff()
        {
            Vector3 pos = new Vector3(1000, 1000, 1000);
            t_spine = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(Match3Config.KiteFlyingPrefab, ESpineType.Bonus, pos, LayerMask.NameToLayer("ChessBoard"));
            
             t_kiteCombineR= MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(Match3Config.KiteCombinePrefab, ESpineType.Other, LayerMask.NameToLayer("ChessBoard"));
           
             t_KiteEffect_1= MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.KiteTrailEffect, EParticleType.KiteTrailEffect, LayerMask.NameToLayer("ChessBoard"), pos);
            t_KiteEffect_2 = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.KiteEffect, EParticleType.KiteEffect, LayerMask.NameToLayer("ChessBoard"), pos);
            t_BombEffect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.BombEffect, EParticleType.BombEffect, LayerMask.NameToLayer("ChessBoard"), pos);
            t_HRocketEffect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.HRocketEffect, EParticleType.HRocketEffect, LayerMask.NameToLayer("ChessBoard"), pos);
            t_VRocketEffect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.VRocketEffect, EParticleType.VRocketEffect, LayerMask.NameToLayer("ChessBoard"), pos);
            t_RainbowEffect_1= MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowEffect, EParticleType.RainbowEffect, LayerMask.NameToLayer("ChessBoard"), pos);
            t_RainbowEffect_2 = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowLightningEffect, EParticleType.RainbowLightningEffect, LayerMask.NameToLayer("ChessBoard"), pos);
            t_RainbowEffect_3 = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowLightPathEffect, EParticleType.RainbowLightPathEffect, LayerMask.NameToLayer("ChessBoard"), pos);
            t_RainbowEffect_4 = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowEndEffect, EParticleType.RainbowEndEffect, LayerMask.NameToLayer("ChessBoard"), pos);
            t_SwapEffect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.SwapEffect, EParticleType.RainbowEndEffect, LayerMask.NameToLayer("ChessBoard"), pos);
            t_RocketExplode = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RocketExplodeEffect, EParticleType.RocketEffect, LayerMask.NameToLayer("ChessBoard"), pos);



            // Each Load callback stores the loaded object in the matching property; the setters
            // are private, so these callbacks are their only writers.
            MonoBehaviourSingle<PrefabResMgr>.GetInstance().Load(Match3Config.DonutsCollectCurve, (y) =>
            {
                DonutsCollectCurve = y;
            });

           
            MonoBehaviourSingle<PrefabResMgr>.GetInstance().Load(Match3Config.BombWaveCurve, (y) =>
            {
                BombWaveCurve = y;
            });


            MonoBehaviourSingle<PrefabResMgr>.GetInstance().Load(Match3Config.ReshuffleScaleCurve, (y) =>
            {
                ReshuffleScaleCurve = y;
            });
            MonoBehaviourSingle<PrefabResMgr>.GetInstance().Load(Match3Config.RocketWaveCurve, (x) =>
            {
                RocketWaveCurve = x;

            });
            MonoBehaviourSingle<PrefabResMgr>.GetInstance().Load(Match3Config.KiteFlyingCurve, (x) =>
            {
                KiteFlyingCurve = x;

            });
        }

        /// <summary>
        /// Passes every effect instance fetched in InitAllEff to the AddCache method of
        /// SpineManager or ParticleManager; the fields are not cleared and still reference the
        /// instances afterwards.
        /// </summary>
        void ClearAllEff()
        {
            MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(t_spine);
            MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(t_kiteCombineR);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(t_KiteEffect_1);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(t_KiteEffect_2);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(t_BombEffect);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(t_HRocketEffect);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(t_VRocketEffect);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(t_RainbowEffect_1);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(t_RainbowEffect_2);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(t_RainbowEffect_3);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(t_RainbowEffect_4);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(t_SwapEffect);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(t_RocketExplode);

        }

       

        IEnumerator LoadScene()
        {
            // Yielding 0 waits one frame per check, so nothing below runs until the Lua framework
            // reports initialized.
            while (!LuaFramework.GameManager.initialize)
            {
                yield return 0;
            }
            
            InitAllEff();
            // InitCamera has to run before the Spawner assignments below, which read m_Camera and
            // m_UiRoot.
            InitCamera();
            Shader.SetGlobalVector("_WorldPos", new Vector4(-10000, 10000, -10000, 10000));

            SingletonDestroyOnLoad<Spawner>.Inst.Root = Root;
            SingletonDestroyOnLoad<Spawner>.Inst.HeroPowerRoot = HeroPowerRoot;
            SingletonDestroyOnLoad<Spawner>.Inst.m_camera = m_Camera;
            SingletonDestroyOnLoad<Spawner>.Inst.m_UiRoot = m_UiRoot;

            // Both controllers are set up before Level is read below, where HeroPower and
            // LevelGoal come from LevelController.Inst.Level.
            SingletonDestroyOnLoad<LevelDisplayController>.Inst.Setup();
            SingletonDestroyOnLoad<LevelController>.Inst.Setup();

            FrameSchedule.Inst.Start();

            HeroPower heroData = SingletonDestroyOnLoad<LevelController>.Inst.Level.HeroPower;
            // The hero-power panel is shown only for levels whose HeroPower is non-null; the chip
            // ids are passed to Lua as ints.
            if (heroData != null)
            {
                SingletonBase<CsToLuaManager>.GetInstance().ShowHeroPower(heroData.heroId, (int)heroData.initChipId, heroData.initChipCount, (int)heroData.finalChipId, heroData.finalChipCount);
            }
            if(Match3Config.OpenScore)
                SingletonBase<CsToLuaManager>.GetInstance().ShowScorePanel();
            
            SingletonDestroyOnLoad<LevelController>.Inst.Start();

            // GameCtrl is created only after LevelController has started, and Init gets the
            // serialized GamePanel plus the level goal.
            GameCtrl = new GameCtrl();
            GameCtrl.Init(GamePanel, SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal);

            // WaitForSeconds uses scaled time, so the effect instances are handed back 0.2 seconds
            // later, or not at all while the time scale is 0.
            yield return new WaitForSeconds(0.2f);

            ClearAllEff();
        }

        /// <summary>
        /// Handler for the hide client event: parameter 0 is read as a bool and sets the camera's
        /// GameObject active or inactive; before InitCamera has run, or if Camera.main was null,
        /// the event is ignored.
        /// </summary>
        private void Showcamera(ClientEvent eve)
        {


            bool _ishow = eve.GetParameter<bool>(0);
            if(m_Camera != null)
            {
                m_Camera.gameObject.SetActive(_ishow);
            }
        }


        /// <summary>
        /// Takes Camera.main and the Canvas component of the GameObject named Canvas; if no such
        /// object exists, m_UiRoot stays null and that null is passed on to Spawner.
        /// </summary>
        private void InitCamera()
        {
            m_Camera = Camera.main;
            GameObject temp = GameObject.Find("Canvas");
            if (temp != null)
            {
                m_UiRoot = temp.GetComponent<Canvas>();
            }
            
        }
    }
}
