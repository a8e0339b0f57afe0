// The power-up prefabs (id = object name = sprite name) that the menu offers and the levels drop.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds the power-up prefabs from three tiered id lists. Prefabs walks the tiers in order and
    /// gives each id a prefab from PlayerLoop.NewPrefab with a PowerUp component set to the tier of
    /// the array it came from.
    /// </summary>
    public static class PowerUps
    {
        public static readonly string[] Tier1 = { "powerup_damage", "powerup_speed", "powerup_reload", "powerup_grenade", "powerup_health", "powerup_fireammo", "powerup_electricammo", "powerup_leechammo", "powerup_charge" };
        public static readonly string[] Tier2 = { "powerup_explosiveammo", "powerup_bullet", "powerup_shield", "powerup_frostshock", "powerup_kunaishield", "powerup_duration" };
        public static readonly string[] Tier3 = { "powerup_cyclone", "powerup_firecircle", "powerup_areahealing" };

        /// <summary>One PowerUp prefab per id, in tier order.</summary>
        public static List<GameObject> Prefabs()
        {
            var list = new List<GameObject>();
            // Each id array is paired with its tier, so the list holds Tier1's nine, then Tier2's
            // six, then Tier3's three: 18 prefabs in all.
            foreach (var (ids, tier) in new[] { (Tier1, PowerUp.Tier.Tier1), (Tier2, PowerUp.Tier.Tier2), (Tier3, PowerUp.Tier.Tier3) })
                foreach (string id in ids)
                {
                    // The id is the prefab's name, which is how the menu and sprites find it.
                    GameObject prefab = PlayerLoop.NewPrefab(id);
                    prefab.AddComponent<PowerUp>().tier = tier;
                    list.Add(prefab);
                }
            return list;
        }
    }
}
