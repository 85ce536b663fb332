/*
 * Keeps a networked vehicle in step through Photon view serialization. The owner writes position,
 * rotation, rigidbody velocity and turret and cannon angles. Remote copies read these values into
 * a new HistoryItem, stamp it with the current ping and reset the correction factor. MoveClone
 * then eases the clone toward the latest snapshot, or moves it by velocity once the transform
 * matches the snapshot exactly. Each assigned snapshot is appended to a history of at most 50
 * entries, which OnDrawGizmos draws. Init must supply the turret controller and rigidbody before
 * MoveClone or OnSerializeView use them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
    /// <summary>
    /// One snapshot of a vehicle's networked state.
    /// </summary>
    public class HistoryItem
    {
        public Vector3 Position { get; set; }
        /// <summary>
        /// Extrapolates by velocity over the ping, converted from milliseconds to seconds. For
        /// example, velocity (10,0,0) with Ping 100 gives Position + (1,0,0).
        /// </summary>
        public Vector3 Prediction { get { return Position + Velocity * Ping * 0.001f; } }
        public Quaternion Rotation { get; set; }
        public float Turret { get; set; }
        public float Cannon { get; set; }
        public int Ping { get; set; }
        public Vector3 Velocity { get; set; }
    }

    public class NetworkSync : MonoBehaviour, ISync
    {
        #region Fields

        /// <summary>
        /// Lerp factor from 0 to 1 used by MoveClone; each received update resets it to 0.
        /// </summary>
        [SerializeField]
        private float currentCorrection = 0;

        /// <summary>
        /// While true, the next received update snaps the transform and turret instead of easing
        /// toward them.
        /// </summary>
        [SerializeField]
        private bool settingSpawnPosition = true;

        private HistoryItem currentHistoryItem;
        private List<HistoryItem> history;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Created on first access, so code going through this property never sees null.
        /// </summary>
        private List<HistoryItem> History
        {
            get
            {
                if (history == null)
                {
                    history = new List<HistoryItem>();
                }
                return history;
            }
        }

        /// <summary>
        /// Assigned by Init; MoveClone and the writing side of OnSerializeView depend on it.
        /// </summary>
        protected Rigidbody Rigidbody { get; set; }

        public bool SettingSpawnPosition{
            get {
                return settingSpawnPosition;
            }
            set {
                this.settingSpawnPosition = value;
            }
        }

        public HistoryItem CurrentHistoryItem
        {
            get
            {
                return currentHistoryItem;
            }
            set
            {
                currentHistoryItem = value;
                // At 50 entries the oldest is dropped first, so the history never grows past 50.
                // Each entry is a reference, so fields that callers set after assigning an item
                // also show in the history.
                if (History.Count >= 50)
                    History.RemoveAt(0);
                History.Add(currentHistoryItem);
            }
        }

        public float CurrentCorrection
        {
            get
            {
                return currentCorrection;
            }
            set
            {
                currentCorrection = value;
            }
        }

        #endregion Properties

        #region Behaviour methods

        public void Init(ITurretController turretController, Rigidbody rigidbody)
        {
            TurretController = turretController;
            Rigidbody = rigidbody;
        }

        #endregion Behaviour methods

        #region ISync implementation

        /// <summary>
        /// Assigned by Init.
        /// </summary>
        public ITurretController TurretController { get; set; }

        /// <summary>
        /// Seeds a snapshot from the current transform so MoveClone has a target before any stream
        /// data arrives.
        /// </summary>
        public void OnInstantiate(PhotonMessageInfo info)
        {
            CurrentHistoryItem = new HistoryItem();

            CurrentHistoryItem.Position = transform.position;
            CurrentHistoryItem.Rotation = transform.rotation;
        }

        /// <summary>
        /// Rearms settingSpawnPosition so the next received snapshot snaps into place. It also
        /// clears velocity so the new snapshot carries no motion.
        /// </summary>
        public void Respawn(Vector3 position, Quaternion rotation, bool restoreLife, bool firstTime)
        {
            CurrentHistoryItem = new HistoryItem();
            settingSpawnPosition = true;
            CurrentHistoryItem.Position = transform.position = position;
            CurrentHistoryItem.Rotation = transform.rotation = rotation;

            TurretController.ResetTurret();
            CurrentHistoryItem.Velocity = Vector3.zero;
        }

        public void MoveClone(float deltaTime, bool isExploded)
        {
            if (CurrentHistoryItem == null)
                return;

            // An exploded clone is pinned to its last snapshot, and turret and cannon easing is
            // skipped.
            if (isExploded)
            {
                transform.position = CurrentHistoryItem.Position;
                transform.rotation = CurrentHistoryItem.Rotation;
                return;
            }

            var item = CurrentHistoryItem;

            // Rises by 5 per second up to 1. With deltaTime 0.02, each call adds 0.1, so after ten
            // calls the lerp lands on the snapshot.
            currentCorrection = Mathf.Clamp01(currentCorrection + deltaTime * 5);

            // Exact equality is required, so movement by velocity starts only once the transform
            // matches the snapshot.
            if (transform.position == item.Position && transform.rotation == item.Rotation)
            {
                // Velocity is the Rigidbody's world-space velocity, so it moves the clone along the
                // world axes.
                transform.position += item.Velocity * deltaTime;
            }
            else
            {
                Rigidbody.MovePosition(Vector3.Lerp(transform.position, item.Position, currentCorrection));
                Rigidbody.MoveRotation(Quaternion.Lerp(transform.rotation, item.Rotation, currentCorrection));
            }

            // Both branches ease the turret and cannon with the same factor as the body.
            TurretController.SetTurretAngle(deltaTime, currentCorrection, item.Turret);
            TurretController.SetCannonAngle(deltaTime, currentCorrection, item.Cannon);
        }

        /// <summary>
        /// Each call, whether reading or writing, creates a new snapshot and so adds a history
        /// entry.
        /// </summary>
        public virtual void OnSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            CurrentHistoryItem = new HistoryItem();

            if (stream.isWriting)
            {
                CurrentHistoryItem.Position = transform.position;
                CurrentHistoryItem.Rotation = transform.rotation;
                CurrentHistoryItem.Velocity = Rigidbody.velocity;

                // Send order is position, rotation, velocity, turret, cannon. The turret angle is
                // sent as 0 without a turret, so the cannon keeps its place; the cannon is omitted
                // when its transform is null.
                stream.SendNext(CurrentHistoryItem.Position);
                stream.SendNext(CurrentHistoryItem.Rotation);
                stream.SendNext(CurrentHistoryItem.Velocity);

                if (TurretController.Turret != null)
                {
                    CurrentHistoryItem.Turret = TurretController.Turret.localEulerAngles.y;
                }
                stream.SendNext(CurrentHistoryItem.Turret);

                if (TurretController.Cannon != null)
                {
                    CurrentHistoryItem.Cannon = TurretController.Cannon.localEulerAngles.x;
                    stream.SendNext(CurrentHistoryItem.Cannon);
                }
            }
            else
            {
                // Reads only as many values as remain. A stream that stops after the turret angle
                // leaves Cannon at its default, and missing leading values likewise keep their
                // defaults.
                int remainingDataCount = stream.Count - stream.currentItem;

                if (remainingDataCount > 0)
                    CurrentHistoryItem.Position = (Vector3)stream.ReceiveNext();

                if (remainingDataCount > 1)
                    CurrentHistoryItem.Rotation = (Quaternion)stream.ReceiveNext();

                if (remainingDataCount > 2)
                    CurrentHistoryItem.Velocity = (Vector3)stream.ReceiveNext();

                if (remainingDataCount > 3)
                    CurrentHistoryItem.Turret = (float)stream.ReceiveNext();

                if (remainingDataCount > 4)
                    CurrentHistoryItem.Cannon = (float)stream.ReceiveNext();

                // Ping in milliseconds, used by HistoryItem.Prediction.
                CurrentHistoryItem.Ping = PhotonNetwork.GetPing();

                // The first update after spawn or respawn places the body and turret directly,
                // then clears the flag so later updates are eased.
                if (settingSpawnPosition)
                {
                    transform.position = CurrentHistoryItem.Position;
                    transform.rotation = CurrentHistoryItem.Rotation;

                    TurretController.SetTurretAngle(CurrentHistoryItem.Turret);
                    TurretController.SetCannonAngle(CurrentHistoryItem.Cannon);

                    settingSpawnPosition = false;
                }

                // Restarts easing from the current transform toward the new snapshot.
                currentCorrection = 0;
            }
        }

        #endregion ISync implementation

        #region Events

        /// <summary>
        /// Draws nothing with fewer than two entries. For each consecutive pair, it draws position
        /// spheres and a yellow line, and prediction spheres and a red line.
        /// </summary>
        private void OnDrawGizmos()
        {
            for (int i = 1; i < History.Count; i++)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawSphere(History[i - 1].Position, 0.05f);

                Debug.DrawLine(History[i].Position, History[i - 1].Position, Color.yellow);
                Debug.DrawLine(History[i - 1].Prediction, History[i].Prediction, Color.red);

                Gizmos.color = Color.cyan;
                Gizmos.DrawSphere(History[i - 1].Prediction, 0.05f);
            }
        }

        #endregion Events
    }
}
