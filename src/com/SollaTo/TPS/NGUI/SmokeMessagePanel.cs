using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.SollaTo.TPS.NGUI
{
    public class SmokeMessagePanel : MonoBehaviour
    {
        public float messageLifespan;
        public SmokeLabel messageTemplate;
        public Vector3 localExtraOffset;
        public int maxMessages;
        public bool smoothMessages;
        public float smoothStrenth;

        private List<SmokeLabel> activeMessages = new List<SmokeLabel>();
        protected virtual void Awake()
        {
            messageTemplate.gameObject.SetActive(false);
        }

        /// <summary>
        /// New messages appear at the template position and push older ones up by the new label
        /// height plus localExtraOffset.
        /// </summary>
        public void CreateMessage(string message)
        {
            var newMessage = Instantiate(messageTemplate);
            newMessage.label.text = message;
            newMessage.transform.parent = transform;
            newMessage.transform.CopyLocalTransforms(messageTemplate.transform);
            newMessage.label.transform.CopyLocalTransforms(messageTemplate.label.transform);
            newMessage.gameObject.SetActive(true);

            // Trimmed before shifting so the destroyed oldest label is not moved.
            RemoveLastLabelIfTooManyLabels();

            var oldLabelOffset = localExtraOffset;
            oldLabelOffset.y += newMessage.label.height;

            foreach (var oldMessage in activeMessages)
            {
                if (smoothMessages)
                {
                    oldMessage.SmoothOffset(oldLabelOffset, smoothStrenth);
                }
                else
                {
                    oldMessage.transform.localPosition += oldLabelOffset;
                }
            }

            activeMessages.Add(newMessage);

            StartCoroutine(KillMessage(messageLifespan, newMessage));
        }

        /// <summary>
        /// Keeps at most maxMessages including the new one. With maxMessages of 0 or less it still
        /// removes only one per call, since the list is never empty at that point.
        /// </summary>
        void RemoveLastLabelIfTooManyLabels()
        {
            if (activeMessages.Count > maxMessages - 1 && activeMessages.Count >= 1)
            {
                KillMessageNow(activeMessages[0]);
            }
        }

        void KillMessageNow(SmokeLabel smokeLabel)
        {
            activeMessages.Remove(smokeLabel);
            Destroy(smokeLabel.gameObject);
        }

        /// <summary>
        /// Checks membership because the message may already be gone after an earlier trim.
        /// </summary>
        IEnumerator KillMessage(float delay, SmokeLabel smokeLabel)
        {
            yield return new WaitForSeconds(delay);

            if (activeMessages.Contains(smokeLabel))
            {
                KillMessageNow(smokeLabel);
            }
        }
    }
}
