/*
 * Contract for objects that react to being crushed by another object.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public interface ICrushable
    {
        void Crush(GameObject crusher);
    }
}
