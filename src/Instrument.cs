using System;
using UnityEngine;

public class Instrument : MonoBehaviour
{
    protected void Awake() { throw new NotImplementedException(); }
    protected void Update() { throw new NotImplementedException(); }
    public virtual void OnAttack(float attackDuration, bool clockwise) { throw new NotImplementedException(); }
    public virtual Vector3 GetShootPos() { throw new NotImplementedException(); }
    public void SetVisible(bool visible) { throw new NotImplementedException(); }
    public void StartWave(float duration, float range) { throw new NotImplementedException(); }
    public bool ForcedPerfectTime() { throw new NotImplementedException(); }
}
