// Stand-in for the Platformer character kit (a third-party asset; not its code): only the members the scripts call.
// The character's components keep their state; there is no character movement.
using System.Collections.Generic;
using UnityEngine;

namespace Platformer
{
    /// <summary>Reads the player's input and drives the motor; the scripts only switch it on and off.</summary>
    public partial class PlayerController : MonoBehaviour
    {
    }

    public partial class CharacterMotor : MonoBehaviour
    {
        public bool IsAlive = true;
    }

    public partial class CharacterHealth : MonoBehaviour
    {
        public float Health = 100;
        public bool GettingDmg;
    }

    /// <summary>Counts the items the character has picked up, by kind.</summary>
    public partial class CharacterInventory : MonoBehaviour
    {
        readonly Dictionary<string, int> items = new Dictionary<string, int>();

        public int Count(string item) => items.TryGetValue(item, out int n) ? n : 0;
    }

    /// <summary>Where a dead character comes back: the index of the checkpoint reached.</summary>
    public partial class ResetOnDeath : MonoBehaviour
    {
        public static int CurPosDead;

        static ResetOnDeath()
        {
            Host.Resetting += () => CurPosDead = 0;
        }
    }

    public partial class HealthBar : MonoBehaviour
    {
        public static HealthBar MyVars;
        public float Value = 1;

        void Awake()
        {
            MyVars = this;
        }

        public void ResetHealthBar() => Value = 1;
    }
}
