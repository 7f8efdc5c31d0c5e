/*
 * A base for objects that react to being hit: it plays a random hit sound and spawns a particle
 * effect, which is destroyed after the effect's main duration.
 */
using UnityEngine;




public class Hittable : MonoBehaviour
{
    public virtual void OnHit()
    {
        PlayHitSound();
        ParticleSystem effect = Instantiate(CTools.instance.hit_effect_1, transform.position, Quaternion.identity).GetComponent<ParticleSystem>();
        Destroy(effect.gameObject, effect.main.duration);
    }
    public void PlayHitSound()
    {
        // The integer Random.Range excludes its upper bound, so every index is a valid hit_sounds
        // slot.
        var random = Random.Range(0, CTools.instance.hit_sounds.Length);
        CTools.soundEffects.PlayOneShot(CTools.instance.hit_sounds[random]);
    }
}
