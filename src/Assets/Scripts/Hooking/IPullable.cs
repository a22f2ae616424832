/*
 * Declares the calls a hook uses on an object it grabs, pulls or pushes, and then releases.
 */
using Assets.Scripts;
using UnityEngine;

namespace Assets.Scripts.Hooking
{
    public interface IPullable
    {
        void Move(Vector2 direction);
        void Push(Vector2 direction, ForceMode2D forceMode = ForceMode2D.Force);
        void OnHook(HookController hookingHook);
        void OnHookBreak();
        void StopMovement();
    }
}
