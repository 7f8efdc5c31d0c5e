/*
 * Builds one fighter prefab per CharacterName except Unknown. Fighter builds each from the name's
 * string: sprite children, arm pivot, fire, indicator and wave, then a rigidbody, a capsule, seven
 * animation clips and a CharacterInterface given two skins. Skin names every sprite from its
 * prefix, and Build's Sprite returns the cached sprite for a name it has seen, so equal names
 * share one sprite.
 */
using System;
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The fighter prefabs, one per CharacterName: a body with the children CharacterInterface
    /// looks up, two skins of blank sprites, a body and a capsule collider, and the animation
    /// clips the scripts play.
    /// </summary>
    static class Fighters
    {
        public static GameObject[] All()
        {
            // Order follows the enum, so all[i] is the fighter for names[i].
            CharacterName[] names = Array.FindAll((CharacterName[])Enum.GetValues(typeof(CharacterName)), n => n != CharacterName.Unknown);
            GameObject[] all = new GameObject[names.Length];
            for (int i = 0; i < all.Length; i++) all[i] = Fighter(names[i]);
            return all;
        }

        static GameObject Fighter(CharacterName name)
        {
            string n = name.ToString();
            GameObject f = Obj(n);
            f.layer = 9;
            SpriteObj(f.transform, "body");
            // The arm is a child of the pivot, so turning the pivot swings the arm about that
            // point.
            Transform armPivot = Obj("arm_pivot", f.transform, 0.1f, 0.9f).transform;
            SpriteObj(armPivot, "arm");
            GameObject fire = Obj("fire", f.transform, 0, 0.8f);
            SpriteObj(fire.transform, "fire_sprite");
            fire.Add<CharacterFire>();
            Obj("instrument_pos", f.transform, 0.3f, 0.8f);
            Obj("smoke", f.transform).Add<ParticleSystem>(p => p.duration = 0.5f);
            Indicator(f.transform);
            Wave(f.transform);
            // The sprite is hidden at the start.
            SpriteObj(f.transform, "guitar_back", -0.2f, 0.9f).enabled = false;

            f.Add<Rigidbody2D>(b => b.gravityScale = 5f);
            // A capsule 1.6 high offset up by 0.8 rests its bottom on the object's origin, so the
            // fighter's position is at its feet.
            f.Add<CapsuleCollider2D>(c =>
            {
                c.size = new Vector2(0.6f, 1.6f);
                c.offset = new Vector2(0, 0.8f);
            });
            Animation(f, ("guitar_attack1", 0.7f), ("guitar_attack2", 0.7f), ("guitar_attack3", 0.7f), ("guitar_counter1", 0.3f),
                ("item_take", 0.2f), ("item_throw", 0.3f), ("play_instrument", 0.5f));
            f.Add<CharacterInterface>(c =>
            {
                c.selectedName = name;
                c.skins = new[] { Skin(n + "_a"), Skin(n + "_b") };
                // A separate clip from the one added above, with the same name and length, 0.5.
                c.playInstrumentAnim = new AnimationClip("play_instrument", 0.5f);
                c.announcer = Clip("announcer_" + n, 1.2f);
            });
            return f;
        }

        /// <summary>
        /// Idle has 4 frames, walking 6 and thrown 2; the rest are single sprites.
        /// </summary>
        static CharacterSkin Skin(string n)
        {
            return new CharacterSkin
            {
                art = Sprite(n + "_art"),
                dialogueFace = Sprite(n + "_face"),
                hand = Sprite(n + "_hand"),
                idle = Sprites(n + "_idle", 4),
                walking = Sprites(n + "_walk", 6),
                jumping = Sprite(n + "_jump"),
                preMosh = Sprite(n + "_premosh"),
                mosh = Sprite(n + "_mosh"),
                lying = Sprite(n + "_lying"),
                kneel = Sprite(n + "_kneel"),
                hitted_from_up = Sprite(n + "_hit_up"),
                hitted_from_down = Sprite(n + "_hit_down"),
                thrown = Sprites(n + "_thrown", 2)
            };
        }

        static void Indicator(Transform fighter)
        {
            // At y 1.8, just above the capsule's top at 1.6.
            GameObject i = Obj("indicator", fighter, 0, 1.8f);
            CharacterIndicator c = i.Add<CharacterIndicator>();
            c.noteText = WorldText(i.transform, "noteText", "", 0, 0);
            c.teamColorSprite = SpriteObj(i.transform, "team");
            // The bar is nested inside finalAttackBar, 0.2 below the indicator.
            c.finalAttackBar = Obj("bar", Obj("finalAttackBar", i.transform, 0, -0.2f).transform).transform;
        }

        static void Wave(Transform fighter)
        {
            GameObject w = Obj("MusicWave", fighter, 0, 0.8f);
            WaveManager m = w.Add<WaveManager>();
            m.glow = SpriteObj(w.transform, "glow");
            m.pins = new SpriteRenderer[8];
            // Eight pins 0.1 apart, centred: x -0.35, -0.25, and so on up to 0.35.
            for (int p = 0; p < m.pins.Length; p++) m.pins[p] = SpriteObj(w.transform, "pin_" + p, -0.35f + p * 0.1f, 0);
        }
    }
}
