/*
 * Moveable object that crushes what it collides with. After the base collision handling, a
 * collision with an object matching the optional tag fires the "OnCrushing" output and calls Crush
 * on that object's ICrushable, passing this object as the crusher.
 */
using Playblack.Csp;
using Playblack.Extensions;
using UnityEngine;

namespace Assets.Scripts.Logic
{
    [RequireComponent(typeof(Collider2D))]
    [OutputAware("OnCrushing")]
    public class FuncCrushing : FuncMoveable
    {
        [SerializeField]
        private string triggerTag;

        [SerializeField]
        private bool triggerOnce;

        private bool triggerEnteredOnce;
        private bool triggerExitedOnce;

        public override void OnCollisionEnter2D(Collision2D other)
        {
            base.OnCollisionEnter2D(other);

            // With triggerOnce set, only the first collision that passes the tag check is handled.
            // The flag is set even when the collided object has no ICrushable.
            if(triggerEnteredOnce && triggerOnce)
                return;

            if (!string.IsNullOrEmpty(triggerTag) && !other.gameObject.CompareTag(triggerTag))
                return;

            triggerEnteredOnce = true;

            ICrushable crushable = other.gameObject.GetComponent<ICrushable>();

            if (crushable != null)
            {
                this.FireOutput("OnCrushing");

                crushable.Crush(gameObject);
            }
        }
    }
}
