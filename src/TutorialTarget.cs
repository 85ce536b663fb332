/*
 * Registers a scene object with the battle tutorial when it starts. It can hide itself at start or
 * when Complete is called. As a map indicator it always reports the common type, is never hidden,
 * counts as the local player's and sits at its transform's position.
 */
using UnityEngine;

namespace RENRELOR
{
    public class TutorialTarget : MonoBehaviour, ITutorialTarget, IIndicator
    {
        [SerializeField]
        private Transform root;
        [SerializeField]
        private bool disableOnStart = false;
        [SerializeField]
        private bool disableOnComplete = false;

        /// <summary>
        /// Stays -1 unless set in the inspector.
        /// </summary>
        [SerializeField]
        private int id = -1;


        public int ID
        {
            get { return id; }
        }

        public Transform Root
        {
            get
            {
                // GetComponentInChildren checks the object itself first, and every GameObject has
                // a Transform, so the fallback is this object's own transform.
                if (root == null)
                    root = GetComponentInChildren<Transform>();
                return root;
            }
        }

        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }

        private void Start()
        {
            // Registration comes before hiding, so a target disabled at start is still known to
            // the tutorial.
            StaticType.BattleTutorial.Instance<IBattleTutorial>().AddTutorialTarget(this);

            if (disableOnStart)
                SetActive(false);
        }

        public void Complete()
        {
            if (disableOnComplete)
                SetActive(false);
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.cyan;
            // The 3x10x3 box is centred 5 units up, so its base rests on the transform's position.
            Gizmos.DrawWireCube(transform.position + Vector3.up * 5f, new Vector3(3f, 10f, 3f));
        }

        public TypeMapIndicator CurrentTypeMapIndicator
        {
            get { return TypeMapIndicator.Common; }
        }

        public bool IsHidden
        {
            get { return false; }
        }

        public bool IsMine
        {
            get { return true; }
        }

        public Vector3 Position
        {
            get { return transform.position; }
        }
    }
}
