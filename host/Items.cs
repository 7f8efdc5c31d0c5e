using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The item prefabs: each falls and lands as a small box with a body, and heals or armours
    /// whoever uses it; the keytar strikes the nearest enemy with lightning.
    /// </summary>
    static class Items
    {
        public static GameObject beer, amplifier, drum, keytar, tomato;

        /// <summary>
        /// Called while prefabs are built (as assets).
        /// </summary>
        public static GameObject[] Build()
        {
            beer = Item("beer", 30, 0, 1);
            amplifier = Item("amplifier", 0, 6, 1);
            drum = Item("drum", 10, 0, 2);
            keytar = Item("keytar", 0, 0, 3);
            keytar.GetComponent<Item>().boltDamage = 8;
            keytar.Add<LightningBoltManager>(l =>
            {
                l.startPos = Obj("startPos", keytar.transform, 0, 0.5f).transform;
                l.endPos = Obj("endPos", keytar.transform).transform;
                l.lightningEffect = SpriteObj(keytar.transform, "lightning", 0, 0.5f).gameObject;
                l.lightningEffect.SetActive(false);
            });
            tomato = Item("tomato", 5, 0, 1);
            return new[] { beer, amplifier, drum, keytar };
        }

        static GameObject Item(string name, float heal, float armor, int uses)
        {
            GameObject i = Obj(name);
            i.layer = 10;
            i.Add<SpriteRenderer>(r => r.sprite = Sprite(name));
            i.Add<Rigidbody2D>(b => b.gravityScale = 3);
            i.Add<BoxCollider2D>(b =>
            {
                b.size = new Vector2(0.5f, 0.5f);
                b.offset = new Vector2(0, 0.25f);
            });
            i.Add<Item>(it =>
            {
                it.heal = heal;
                it.armorDuration = armor;
                it.uses = uses;
            });
            return i;
        }
    }
}
