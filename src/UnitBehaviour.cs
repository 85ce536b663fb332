/*
 * Drives an Animator-based walking unit from input. On Start it targets the main camera at itself
 * and subscribes to input. Axis messages store vertical and horizontal values, and each Update
 * passes them to animator parameters. While there is input, Update turns the body to the camera's
 * yaw. Most unit members return null, zero, true, false or fresh empty lists, so combat, buff and
 * network callers get no real data. It also forwards Event calls to its own subscriber list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
    public class UnitBehaviour : MonoBehaviour, IUnitBehaviour, ISender, ISubscriber
    {
        #region Field
        [SerializeField]
        private Animator animator;
        [SerializeField]
        private IMainCamera mainCamera;

        /// <summary>
        /// The latest axis inputs. Both start at 0, so Update treats the unit as stopped until
        /// input arrives.
        /// </summary>
        private float vertical;
        private float horizontal;
        #endregion


        #region Properties

        public Bounds BodyMeshBounds
        {
            get;
            set;
        }

        public GameObject GameObject
        {
            get { return gameObject; }
        }

        public IUnitIndicator Indicator
        {
            get { return null; }
        }

        public IBuffController BuffController
        {
            get { return null; }
        }
        public IUnitBattle UnitBattle
        {
            get { return null; }
        }

        public Transform CameraPoint
        {
            get { return transform; }
        }

        public ITurretController TurretController { get; set; }

        public IAimingBehaviour AimingBehaviour { get; set; }

        public bool IsDetected { get; set; }

        public TankData Data
        {
            get { return null; }
        }

        public PlayerStat Statistics
        {
            get { return null; }
        }

        /// <summary>
        /// This getter and the three below each log an error and return a new empty list. Anything
        /// added to them, such as the blocked debuffs added by BuffDestroyer, is discarded.
        /// </summary>
        public List<Buff> ActiveBuffs
        {
            get
            {
                Debug.LogError("Try get ActiveBuffs from UnitBehavior!", gameObject);
                return new List<Buff>();
            }
        }

        public List<Buff> ActiveDebuffs
        {
            get
            {
                Debug.LogError("Try get ActiveDebuffs from UnitBehavior!", gameObject);
                return new List<Buff>();
            }
        }

        public List<Setting> BlockedBuffs
        {
            get
            {
                Debug.LogError("Try get BlockedBuffs from UnitBehavior!", gameObject);
                return new List<Setting>();
            }
        }

        public List<Setting> BlockedDebuffs
        {
            get
            {
                Debug.LogError("Try get BlockedDebuffs from UnitBehavior!", gameObject);
                return new List<Setting>();
            }
        }

        /// <summary>
        /// The getter prefixes the name but the setter stores the raw value, so setting "X" reads
        /// back as "[Unit Behavior] X".
        /// </summary>
        public string Description
        {
            get { return "[Unit Behavior] " + name; }
            set { name = value; }
        }

        public virtual Vector3 Velocity { get; set; }

        public bool IsMine
        {
            get { return true; }
        }

        public int OwnerID
        {
            get { return 0; }
        }

        public Settings Settings { get; set; }


        private List<ISubscriber> subscribers;

        public List<ISubscriber> Subscribers
        {
            get
            {
                if (subscribers == null)
                {
                    subscribers = new List<ISubscriber>();
                }
                return subscribers;
            }
        }

        /// <summary>
        /// Duplicates are ignored, so each subscriber gets one Reaction per Event.
        /// </summary>
        public void AddSubscriber(ISubscriber subscriber)
        {
            if (Subscribers.Contains(subscriber))
            {
                return;
            }
            Subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(ISubscriber subscriber)
        {
            Subscribers.Remove(subscriber);
        }

        /// <summary>
        /// Notifies subscribers in the order they subscribed.
        /// </summary>
        public void Event(Message message, params object[] parameters)
        {
            for (int i = 0; i < Subscribers.Count; i++)
            {
                Subscribers[i].Reaction(message, parameters);
            }
        }

        public string Name
        {
            get { return name; }
        }

        public int Team
        {
            get { return 0; }
        }

        public bool IsAvailable
        {
            get { return true; }
        }

        public int EnemyLayerMask
        {
            get { return 0; }
        }

        public float MaxShootAngle
        {
            get { return 0; }
        }

        public Transform Transform
        {
            get { return transform; }
        }

        public IUnitWeapon Weapon
        {
            get { return null; }
        }

        private ISight sight;
        /// <summary>
        /// Cached after the first successful lookup; if no ISight component exists, every access
        /// searches again.
        /// </summary>
        public ISight Aimer
        {
            get
            {
                if (sight == null)
                {
                    sight = GetComponent<ISight>();
                }
                return sight;
            }
        }

        public IHPSystem HPSystem
        {
            get; set;
        }

        public Consumables InstalledBattleConsumables
        {
            get; private set;
        }


        public bool IsBot
        {
            get { return false; }
        }

        public int HitMask
        { get; set; }

        public LayerMask CheckObstacleMask
        {
            get; set;
        }

        public AimPointInfo AimPoint
        {
            get { return default(AimPointInfo); }
        }
        #endregion

        /// <summary>
        /// Only Axis messages are handled. Vertical and Horizontal update the stored inputs, and
        /// other axes and messages are ignored.
        /// </summary>
        public void Reaction(Message message, params object[] parameters)
        {
            switch (message)
            {
                case Message.Axis:
                {
                    switch (parameters.Get<Axis>(0))
                    {
                        case Axis.Vertical:
                            vertical = parameters.Get<float>(0); 
                        break;
                        case Axis.Horizontal:
                            horizontal = parameters.Get<float>(0); 
                        break;
                    }
                } 
                break;
            }
        }

        public virtual void SendMessageToFX(Message message, params object[] parameters)
        {
        }

        public void SetMarkedStatus(bool marked, bool byMe = false)
        {

        }

        public void InitComponents(bool force = false)
        {

        }

        /// <summary>
        /// Only logs an error; no damage is applied.
        /// </summary>
        public void GiveDamage(int victimId, float damage, int consumableId)
        {
            Debug.LogError("Try GiveDamage UnitBehavior: " + Name);
        }

        #region Unity Methods
        private void Start()
        {
            // Start needs the main camera instance, and Update then reads its camera every frame.
            mainCamera = StaticType.MainCamera.Instance<IMainCamera>();
            mainCamera.SetTarget(this);

            StaticType.Input.AddSubscriber(this);
        }

        private void OnDestroy()
        {
            // Unsubscribes so input no longer reaches a destroyed unit.
            StaticType.Input.RemoveSubscriber(this);
        }

        private void Update()
        {
            // Treated as stopped only when both axes are below 0.1. For example, vertical 0.05
            // with horizontal -0.08 counts as stopped.
            var stopInput = Mathf.Abs(vertical) < 0.1f && Mathf.Abs(horizontal) < 0.1f;
            animator.SetBool("IsStopRU", stopInput);
            animator.SetBool("IsStopLU", stopInput);

            // Forward input uses vertical; otherwise horizontal is used. Vertical -0.5 with
            // horizontal 0.3 gives 0.3, and pure backward input gives 0.
            animator.SetFloat("InputMagnitude", vertical > 0 ? vertical : horizontal);

            var angle = transform.forward.AngleSigned(mainCamera.Camera.transform.forward, Vector3.up);

            animator.SetFloat("Vertical", vertical);
            animator.SetFloat("Horizontal", horizontal);

            // While moving, pitch and roll are cleared, so a camera at euler (30, 90, 0) turns the
            // body to (0, 90, 0).
            if (stopInput == false)
            {
                var cameraTransform = mainCamera.Camera.transform;
                var euler = cameraTransform.eulerAngles;
                euler.x = 0;
                euler.z = 0;
                transform.rotation = Quaternion.Euler(euler);
            }
        }

        #endregion


        #region Implementation of IUnitBehavior

        /// <summary>
        /// Returns the damage unchanged, whichever collider was hit.
        /// </summary>
        public int CalcDamage(int damage, Collider collider)
        {
            return damage;
        }

        /// <summary>
        /// Has no effect, so hits never change hit points here.
        /// </summary>
        public void ChangeHitPoints(int attackerID, int delta, Vector3 hitPoint, GunShellInfo.ShellType shellType, bool crit = false)
        {
        }

        #endregion
    }
}
