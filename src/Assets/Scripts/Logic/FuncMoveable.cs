/*
 * Makes an object that a hook drags: Push moves the transform directly, not through the Rigidbody,
 * and ignores forceMode. OnHook stores the hook and fires OnMoveStart. Any collision while a hook
 * is stored breaks that hook.
 */
using Assets.Scripts.Hooking;
using Playblack;
using Playblack.Csp;
using Playblack.Extensions;
using UnityEngine;

namespace Assets.Scripts.Logic
{
  [OutputAware("OnMoveStart", "OnMoveStop")]
  [RequireComponent(typeof(Collider2D))]
  public class FuncMoveable : MonoBehaviour, IPullable
  {
    [SerializeField]
    private float pullSpeed;

    HookController currentHook;

    public void Move(Vector2 direction)
    {
      this.transform.position += (Vector3)direction;
    }

    #region IPullable
    public void OnHook(HookController hookingHook)
    {
      this.FireOutput("OnMoveStart");
      this.currentHook = hookingHook;
    }

    public void OnHookBreak()
    {
      this.FireOutput("OnMoveStop");
    }

    public void Push(Vector2 direction, ForceMode2D forceMode = ForceMode2D.Force)
    {
      // Normalizing makes each step exactly pullSpeed long, whatever the input length. For
      // example, (3,4) with pullSpeed 2 gives a move of (1.2,1.6).
      direction.Normalize();
      this.Move(direction * this.pullSpeed);
    }
    #endregion

    public void StopMovement()
    {
    }

    /// <summary>
    /// Breaking the hook on contact stops the drag from pushing the object into whatever it hit.
    /// </summary>
    public virtual void OnCollisionEnter2D(Collision2D collision)
    {
      if (this.currentHook != null)
      {
        this.currentHook.BreakHook();
      }
    }
  }
}
