/*
 * Invokes eventTeleport whenever a collider tagged Player enters this trigger. With OneCall set,
 * the first such entry removes this component and leaves the game object in place.
 */
using UnityEngine;
using UnityEngine.Events;


    public class PlayerTeleportEvent : MonoBehaviour
    {
        public UnityEvent eventTeleport;
        public bool OneCall = false;

        void Start()
        {

        }


        void Update()
        {

        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.tag == "Player")
            {
                eventTeleport.Invoke();

                if (OneCall == true)
                    Destroy(this);
            }
        }
    }
