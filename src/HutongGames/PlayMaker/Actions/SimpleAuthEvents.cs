namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Send Events based on the result of an app activation anuthorization.
    /// </summary>
    [ActionCategory("Security")]
    [Tooltip("Sends Events based on the result of an app activation anuthorization.")]
    public class SimpleAuthEvents : FsmStateAction
    {
        [Tooltip("Event to send if authorization is granted.")]
        public FsmEvent authGranted;

        [Tooltip("Event to send if authorization is denied.")]
        public FsmEvent authDenied;

        [Tooltip("Event to send if authorization is denied and there are no more attempts to try again.")]
        public FsmEvent authDeniedAndNoMoreAttempts;

        [RequiredField]
        [Tooltip("Reference to the 'SimpleAuth' object to listen.")]
        public SimpleAuth simpleAuth;

        /// <summary>
        /// Clears every field.
        /// </summary>
        public override void Reset()
        {
            authGranted = null;
            authDenied = null;
            authDeniedAndNoMoreAttempts = null;
            simpleAuth = null;
        }

        public override void OnEnter()
        {
            // Subscribed only while the state is active; OnExit removes the same handler, so
            // results that arrive after leaving the state send no event.
            simpleAuth.AuthFinished += SimpleAuthOnAuthFinished;
        }

        public override void OnExit()
        {
            simpleAuth.AuthFinished -= SimpleAuthOnAuthFinished;
        }

        /// <summary>
        /// Granted wins over everything; otherwise the remaining-attempts flag picks between a
        /// retryable denial and the final one.
        /// </summary>
        private void SimpleAuthOnAuthFinished(SimpleAuth sender, SimpleAuthEventArgs args)
        {
            Fsm.Event(args.isAuthorized ? authGranted : (args.hasRemainingAttempts ? authDenied : authDeniedAndNoMoreAttempts));
        }
    }
}
