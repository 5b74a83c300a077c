/*
 * Bridges one character to static events that other components subscribe to. Start caches the
 * transform and its Human, replays the Human's current active interactions to OnAddInteraction,
 * and then forwards later additions and removals; OnDestroy replays removals and unhooks. While
 * enabled, it is registered as a handler on the sibling TPCController and relays each added or
 * removed action to OnAddAction or OnRemoveAction. The state is static, so a second instance
 * overwrites the first.
 */
using UnityEngine;
using TPC_Controller.DZInteractiveObject;

namespace TPC_Controller
{
    public class TPCStaticActionListner : MonoBehaviour, ITPCActionsHandler
    {
        private static Transform _tpcTransform = null;
        public static Transform TPCTransform { get { return _tpcTransform; } }

        public static System.Action<TPCAbstractAction> OnAddAction = null;
        public static System.Action<TPCAbstractAction> OnRemoveAction = null;

        public static System.Action<Interaction> OnAddInteraction = null;
        public static System.Action<Interaction> OnRemoveInterection = null;

        private static Human _human = null;
        public static Human TPCHuman { get { return _human; } }

        void Start()
        {
            _tpcTransform = transform;
            // The interactive object for this transform must be a Human; otherwise the cast yields
            // null and the loop below fails.
            _human = InteractiveObject.Get(_tpcTransform) as Human;
            foreach (var rmInter in _human.ActiveInteractions)
            {
                if(OnAddInteraction != null)
                    OnAddInteraction(rmInter);
            }
            // Forwarders are attached so subscribers added to the static fields later are also reached.
            _human.OnAddActiveInteraction += ForwardAddInteraction;
            _human.OnRemoveActiveInteraction += ForwardRemoveInteraction;
        }
        private void OnDestroy()
        {
            _tpcTransform = null;
            // Nothing was cached if Start never ran.
            if (_human == null)
                return;
            // Subscribers receive a removal for each interaction that is still active, mirroring
            // the replay in Start.
            foreach (var rmInter in _human.ActiveInteractions)
            {
                if (OnRemoveInterection != null)
                    OnRemoveInterection(rmInter);
            }
            _human.OnAddActiveInteraction -= ForwardAddInteraction;
            _human.OnRemoveActiveInteraction -= ForwardRemoveInteraction;
            _human = null;
        }
        private void ForwardAddInteraction(Interaction inter)
        {
            if (OnAddInteraction != null)
                OnAddInteraction(inter);
        }
        private void ForwardRemoveInteraction(Interaction inter)
        {
            if (OnRemoveInterection != null)
                OnRemoveInterection(inter);
        }
        void Update()
        {

        }


        void OnEnable()
        {
            GetComponent<TPCController>().AddHandler(this);
        }
        void OnDisable()
        {
            GetComponent<TPCController>().RemoveHandler(this);
        }
        public void AddTPCAction(TPCAbstractAction action)
        {
            if (OnAddAction != null)
                OnAddAction(action);
        }
        public void RemoveTPCAction(TPCAbstractAction action)
        {
            if (OnRemoveAction != null)
                OnRemoveAction(action);
        }
    }
}
