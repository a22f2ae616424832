/*
 * Fires OnTriggerEnter and OnTriggerExit when a collider enters or leaves this object's trigger,
 * filtered by up to two tags. When neither tag is set, every collider passes. With triggerOnce,
 * each output fires at most once, and enter and exit are tracked by separate flags. DisableTrigger
 * and EnableTrigger switch the object's own collider, which stops or resumes the callbacks.
 */
using Playblack;
using Playblack.Csp;
using Playblack.Extensions;
using UnityEngine;

namespace Assets.Scripts.Logic
{
  [RequireComponent(typeof(Collider2D))]
  [OutputAware("OnTriggerEnter", "OnTriggerExit")]
  public class FuncTrigger : MonoBehaviour
  {
    [SerializeField]
    protected string triggerTag;
    [SerializeField]
    protected string secondTriggerTag;
    [SerializeField]
    protected bool triggerOnce;
    /// <summary>
    /// These flags are set only after a collider passes the filter, and subclasses read them to
    /// repeat the same gate.
    /// </summary>
    protected bool triggerEnteredOnce;
    protected bool triggerExitedOnce;

    public virtual void OnTriggerEnter2D(Collider2D other)
    {
      if (this.triggerEnteredOnce && this.triggerOnce == true)
      {
        return;
      }
      // Tag filter: if only triggerTag is set, the collider must carry it; if only
      // secondTriggerTag is set, it must carry that one; if both are set, either tag passes. For
      // example, with triggerTag set, secondTriggerTag empty and an untagged collider, the method
      // returns here.
      if (string.IsNullOrEmpty(this.triggerTag) == false &&
        string.IsNullOrEmpty(this.secondTriggerTag) == true &&
        other.gameObject.CompareTag(this.triggerTag) == false)
      {
        return;
      }
      if (string.IsNullOrEmpty(this.triggerTag) == true &&
        string.IsNullOrEmpty(this.secondTriggerTag) == false &&
        other.gameObject.CompareTag(this.secondTriggerTag) == false)
      {
        return;
      }
      if (string.IsNullOrEmpty(this.triggerTag) == false &&
        string.IsNullOrEmpty(this.secondTriggerTag) == false &&
        other.gameObject.CompareTag(this.triggerTag) == false &&
        other.gameObject.CompareTag(this.secondTriggerTag) == false)
      {
        return;
      }

     this.triggerEnteredOnce = true;
     this.FireOutput("OnTriggerEnter");
    }

    public virtual void OnTriggerExit2D(Collider2D other)
    {
      // The exit flag is separate from the enter flag, so with triggerOnce one enter and one exit
      // can each still fire.
      if (this.triggerExitedOnce && this.triggerOnce == true)
      {
        return;
      }
      if (string.IsNullOrEmpty(this.triggerTag) == false &&
        string.IsNullOrEmpty(this.secondTriggerTag) == true &&
        other.gameObject.CompareTag(this.triggerTag) == false)
      {
        return;
      }
      if (string.IsNullOrEmpty(this.triggerTag) == true &&
        string.IsNullOrEmpty(this.secondTriggerTag) == false &&
        other.gameObject.CompareTag(this.secondTriggerTag) == false)
      {
        return;
      }
      if (string.IsNullOrEmpty(this.triggerTag) == false &&
        string.IsNullOrEmpty(this.secondTriggerTag) == false &&
        other.gameObject.CompareTag(this.triggerTag) == false &&
        other.gameObject.CompareTag(this.secondTriggerTag) == false)
      {
        return;
      }

      this.triggerExitedOnce = true;
     this.FireOutput("OnTriggerExit");
    }

    [InputFunc("DisableTrigger")]
    public void DisableTrigger()
    {
      var ownCollider = this.GetComponent<Collider2D>();
      // While the collider is disabled, no trigger callbacks reach this component, so neither
      // output fires.
      if (ownCollider != null)
      {
        ownCollider.enabled = false;
      }
    }

    [InputFunc("EnableTrigger")]
    public void EnableTrigger()
    {
      var ownCollider = this.GetComponent<Collider2D>();
      if (ownCollider != null)
      {
        ownCollider.enabled = true;
      }
    }
  }
}
