/*
 * Holds a level object's health, resets it to the serialized value on Awake, and sends a Damaged
 * event through the scene's event manager after each click hit.
 */
using Belmera.Common.Events;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Health
{
    /// <summary>
    /// Health that each click on the object lowers by ClickDamage, unless the level ignores the mouse.
    /// </summary>
    public class HealthComponent : MonoBehaviour
    {
        [SerializeField]
        private float _health;

        [SerializeField]
        private float _clickDamage;

        public float CurrentHealth { get; private set; }

        public float ClickDamage
        {
            get { return _clickDamage; }
        }

        private void Awake()
        {
            CurrentHealth = _health;
        }

        private void OnMouseDown()
        {
            if (SceneSingleton<Level.Level>.Instance.IgnoreMouse)
            {
                return;
            }
            // No floor is applied: with 100 health and 40 damage, clicks leave 60, then 20, then
            // -20.
            CurrentHealth -= _clickDamage;
            SceneSingleton<EventManager>.Instance.DispatchEvent(new HealthComponentEvent(HealthComponentEventType.Damaged, this));
        }
    }
}
